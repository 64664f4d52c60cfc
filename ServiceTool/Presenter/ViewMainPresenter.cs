/*
 * Presents the service tool's main ribbon window. It turns view events, ribbon commands and events
 * from the services object into calls on the services, on two child presenters (maintenance and
 * simulation) and on the view. Named commands live in a CommandManager; each has an execute
 * delegate and an update delegate that sets its Enabled state, and is bound to ribbon controls.
 * Open, save and NCF import subscribe to the services' progress and completion events for each
 * operation and unsubscribe when it completes. Handlers raised off the UI thread re-invoke
 * themselves through view.Invoke.
 */
using System;
using System.Text;
using System.IO;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Resources;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraBars.Ribbon.Gallery;
using Advanced.Data;
using Advanced.Layout;
using Advanced.Communication;
using Advanced.Communication.Service;
using ServiceTool.TransferObjects;
using ServiceTool.Services;
using ServiceTool.CommandManagement;
using ServiceTool.FormFactory;

namespace ServiceTool.Presenter
{
    /// <summary>
    /// Handlers share state through the fields below: the selected and right-clicked gallery items,
    /// the window layout and the most recently created dialog factory.
    /// </summary>
    public class ViewMainPresenter
    {
        /// <summary>
        /// Resource text for untitled document captions. Initialise and CreateNewFile append
        /// new_file_count to it, so the first caption ends in 1 and each New adds one.
        /// </summary>
        private string new_file_title;
        private int new_file_count;
        /// <summary>
        /// The window abstraction. Every control this presenter reads, fills or binds to a command
        /// is reached through it.
        /// </summary>
        private readonly IViewMain view;
        /// <summary>
        /// Data, file and communication layer that every command works through. Its events are
        /// subscribed in Initialise.
        /// </summary>
        private IServiceToolServices services;
        /// <summary>
        /// Created lazily by LoadView. The testing constructor leaves both child presenters null,
        /// which is why some update delegates test viewSimulationPresenter for null.
        /// </summary>
        private ViewMaintenancePresenter viewMaintenancePresenter;
        private ViewSimulationPresenter viewSimulationPresenter;
        /// <summary>
        /// Created in InitialiseCommandManager. UpdateMrufList indexes its Commands, so it must
        /// exist before the first MRU refresh.
        /// </summary>
        private CommandManager command_manager;
        /// <summary>
        /// Replaced with a concrete factory each time a dialog is shown, so it only holds the
        /// factory of the last dialog.
        /// </summary>
        private DialogFormFactory dialog_factory =  null;        
        /// <summary>
        /// Stays null until Initialise creates it, and nearly every caption and message below reads
        /// from it.
        /// </summary>
        private ResourceManager resource_manager = null;
        /// <summary>
        /// Window size, location and state, saved to Store\main.xml under the application data
        /// path.
        /// </summary>
        private Layout layout;
        /// <summary>
        /// Selects which child view LoadView puts into the data panel.
        /// </summary>
        enum Views { Maintenance, Simulation }
        enum PrintItem { Grid }       
        /// <summary>
        /// Passed through to each child presenter when LoadView creates it.
        /// </summary>
        private string company;
        private string locale;
        /// <summary>
        /// The filter whose query is applied to the grids. Its Checked flag mirrors the selection;
        /// null means no filter query is applied.
        /// </summary>
        private GalleryItem selected_filter_item;
        /// <summary>
        /// The filter gallery item last right-clicked. OnFilterDelete and OnFilterEdit read its Tag
        /// as the filter id.
        /// </summary>
        private GalleryItem menu_filter_item;
        /// <summary>
        /// The node gallery item last right-clicked. OnDeleteNode reads its Tag as the node id.
        /// </summary>
        private GalleryItem menu_node_item;
        private UTF8Encoding encoding = new UTF8Encoding();

        /// <summary>
        /// Lets OpenNodeExistsDialog re-invoke itself on the UI thread with the same two arguments.
        /// </summary>
        private delegate void OpenDialogCallback(string text, NodeTO nodeto);        

        /// <summary>
        /// Builds the real services from company, locale and debug, then loads both views so both
        /// child presenters exist and are initialised. Maintenance is loaded last, so it is the
        /// view left in the data panel.
        /// </summary>
        public ViewMainPresenter(IViewMain view, string company, string locale, bool debug)
        {
            this.view = view;
            this.services = new ServiceToolServices(company, locale, debug);
            this.company = company;
            this.locale = locale;            
            LoadView(Views.Simulation);
            LoadView(Views.Maintenance);
        }

        /* For Testing */
        public ViewMainPresenter(IViewMain view, IServiceToolServices services)
        {
            // Takes injected services and loads no views, so both child presenters stay null.
            // resource_manager stays null until Initialise runs.
            this.view = view;
            this.services = services;
        }
              
        /// <summary>
        /// Must run once after construction. Order matters here: resources first, then the layout,
        /// then view strings, COM ports, filters and commands. UpdateMrufList needs the command
        /// manager, so the MRU lists come after it. Service events are subscribed last, and the
        /// optional startup file is opened at the very end.
        /// </summary>
        public void Initialise(string filename)
        {
            this.new_file_count = 1;
            // Created before anything else in this method, because every Initialise* step below
            // takes its text from it.
            resource_manager = new ResourceManager("ServiceTool.Presenter.Resources.ViewPresenter", typeof(ViewMainPresenter).Assembly);
            this.new_file_title = resource_manager.GetString("Str_New_File_Title");
            view.ApplicationMenu.BeforePopup += ApplicationMenuBeforePopup;
            view.ApplicationCaption = resource_manager.GetString("Str_App_Name");
            // The first untitled document is numbered with new_file_count, which is 1 here.
            view.DocumentCaption = new_file_title + Convert.ToString(new_file_count);
            view.RibbonControl.ShowCustomizationMenu += RibbonControlShowCustomizationMenu;

            // Layout.Load returns null when no saved layout is available. In that case the
            // window's current geometry is captured so SaveLayout has an object to update.
            layout = Layout.Load(services.ApplicationDataPath + "\\Store\\main.xml");
            if (layout != null)
            {
                view.MainForm.Size = layout.Size;
                view.MainForm.Location = layout.Location;
                view.MainForm.WindowState = layout.WindowState;
            }
            else
            {
                layout = new Layout();
                layout.Size = view.MainForm.Size;
                layout.Location = view.MainForm.Location;
                layout.WindowState = view.MainForm.WindowState;
            }
		            
            // Attached only after the saved geometry has been applied, so setting Size and
            // WindowState above does not call back into SaveLayout.
            view.MainForm.ResizeEnd += MainFormResizeEnd;
            view.MainForm.Resize += MainFormResize;
            InitialiseShortcuts();
            InitialiseStrings();
            InitialiseComPort();
            InitialiseFilters();
            InitialiseFiltersDropDown();
            InitialiseOptions();
            // Every command is registered here before UpdateMrufList runs, because it looks up the
            // "Mruf" command by name.
            InitialiseCommandManager();
            InitialiseMrufList();
            UpdateMrufList();
            UpdateNCFMrufList();
            // Starts an empty document, so the window has one before any service events arrive or
            // a file is opened.
            this.services.CreateNew();
            // These services events may fire on a worker thread. Each handler below checks
            // InvokeRequired before touching the view.
            this.services.OnDownloadProgressChanged += DownloadProgressChanged;
            this.services.OnCommunicationComplete += CommunicationComplete;
			this.services.OnIdentityReceived += IdentityReceived;
            this.services.OnFilterChange += FilterChanged;
            this.services.OnAdvancedError += ServicesAdvancedError;
            this.services.OnSimulationStarted += ServicesOnSimulationStarted;
            this.services.OnConnectionFailed += ServicesOnConnectionFailed;
            view.CategoriesGalleryDropDown.Gallery.CustomDrawItemImage += CategoriesCustomDrawItemImage;
            this.view.RibbonControl.SelectedPageChanged += RibbonControlSelectedPageChanged;                        
            // A non-empty filename, such as one passed at startup, is opened directly without a
            // file dialog. An empty string opens nothing.
            if (filename != "")
            {          
                Open(filename);
            }
        }

        /// <summary>
        /// Saves only when the window ends up maximised. Maximising does not finish a user drag, so
        /// ResizeEnd would not record it.
        /// </summary>
        private void MainFormResize(object sender, EventArgs e)
        {
            if (view.MainForm.WindowState == FormWindowState.Maximized)
            {
                SaveLayout();
            }
        }

        /// <summary>
        /// Raised when the user finishes dragging a resize or a move, so both the size and the
        /// location are persisted.
        /// </summary>
        private void MainFormResizeEnd(object sender, EventArgs e)
        {            
            SaveLayout();
        }

        /// <summary>
        /// Skipped while the window is minimised, so the geometry of a minimised window is never
        /// written over the saved layout.
        /// </summary>
        private void SaveLayout()
        {
            if (view.MainForm.WindowState != FormWindowState.Minimized)
            {
                layout.Size = view.MainForm.Size;
                layout.Location = view.MainForm.Location;
                layout.WindowState = view.MainForm.WindowState;
                layout.Save(services.ApplicationDataPath + "\\Store\\main.xml");
            }
        }                      

        /// <summary>
        /// Warns that communications could not start and hides the progress bar that a download had
        /// shown.
        /// </summary>
        private void ServicesOnConnectionFailed(object sender, EventArgs e)
        {
            dialog_factory = new WarningDialogFactory();
            var dialog = dialog_factory.GetDialogForm(resource_manager.GetString("Str_Cannot_Init_Comms"));
            dialog.ShowDialog(view.MainForm);
            dialog.Dispose();
            view.ProgressEditItem.Visibility = BarItemVisibility.Never;
        }

        /// <summary>
        /// Builds the warning text from the error reason and shows it modally. When raised on a
        /// worker thread, it re-invokes itself on the UI thread and shows nothing on the first
        /// call.
        /// </summary>
        private void ServicesAdvancedError(object sender, AdvancedErrorEventArgs e)
        {
            string message = "";
            if (view.MainForm.InvokeRequired)
            {
                view.Invoke(new MethodInvoker(delegate() { ServicesAdvancedError(sender, e); }));
            }
            else
            {
                switch (e.Reason)
                {
                    // The user level is appended after a space; for example, a level of 3 gives
                    // the resource text followed by " 3".
                    case AdvancedErrorReason.InvalidUserLevel: message = resource_manager.GetString("Str_Invalid_User_Level") + " " + e.UserLevel.ToString();
                        break;
                    case AdvancedErrorReason.Incompatible: message = resource_manager.GetString("Str_Panel_Is_Incompatible");
                        break;
                    // Every other reason gets the general error text.
                    default: message = resource_manager.GetString("Str_General_Error");
                        break;               
                }
                dialog_factory = new WarningDialogFactory();
                var dialog = dialog_factory.GetDialogForm(message);
                dialog.ShowDialog(view.MainForm);
                dialog.Dispose();
            }
        }

        /// <summary>
        /// Only repaints the main form, marshalled to the UI thread when needed.
        /// </summary>
        private void ServicesOnSimulationStarted(object sender, EventArgs e)
        {
            if (view.MainForm.InvokeRequired)
            {
                view.Invoke(new MethodInvoker(delegate() { ServicesOnSimulationStarted(sender, e); }));
            }
            else
            {
                view.MainForm.Refresh();
            }
        }

        /// <summary>
        /// Shows the requested child view in the data panel, creating its presenter on first use.
        /// </summary>
        private void LoadView(Views nextView)
        {
            bool new_view = false;    
            switch (nextView)
            {
                case Views.Maintenance:             
                    // A presenter is created only once. Later calls just swap its control back
                    // into the panel.
                    if (viewMaintenancePresenter == null)
                    {
                        viewMaintenancePresenter = new ViewMaintenancePresenter(view.ViewMainenance, services, company, locale);
                        viewMaintenancePresenter.GridPopupMenu = view.GridPopupMenu;                        
                        new_view = true;    
                    }
                    // Clear leaves the panel empty, so Controls[0] below is the view just added,
                    // and it is docked to fill the panel.
                    view.DataPanel.Controls.Clear();
                    view.DataPanel.Controls.Add((Control)view.ViewMainenance);
                    view.DataPanel.Controls[0].Dock = DockStyle.Fill;                    
                    // Initialise runs only for a new presenter, and only after its control is in
                    // the panel.
                    if (new_view)
                    {
                        viewMaintenancePresenter.Initialise();
                    }
                    break;   
                case Views.Simulation:
                    if (viewSimulationPresenter == null)
                    {
                        viewSimulationPresenter = new ViewSimulationPresenter(view.ViewSimulation, services, company, locale);
                        viewSimulationPresenter.SimulationPopupMenu = view.SimulationPopupMenu;
                        new_view = true;
                    }
                    view.DataPanel.Controls.Clear();                    
                    view.DataPanel.Controls.Add((Control)view.ViewSimulation);
                    view.DataPanel.Controls[0].Dock = DockStyle.Fill;                    
                    if (new_view)
                    {
                        viewSimulationPresenter.Initialise();
                    }
                    break;                
            }            
        }

        /// <summary>
        /// The ribbon page named "rpSimulation" shows the simulation view. Any other page shows
        /// maintenance.
        /// </summary>
        private void RibbonControlSelectedPageChanged(object sender, EventArgs e)
        {                    
            if (((RibbonControl)sender).SelectedPage.Name == "rpSimulation")
            {
                LoadView(Views.Simulation);
            }
            else
            {
                LoadView(Views.Maintenance);
            }
        }

        /// <summary>
        /// Rebuilds the recent-file labels each time the application menu opens, so the list
        /// reflects files opened or saved since.
        /// </summary>
        private void ApplicationMenuBeforePopup(object sender, CancelEventArgs e)
        {
            UpdateMrufList();
        }
      
        /// <summary>
        /// The ribbon's own customisation menu is always suppressed. A right-click on a gallery
        /// item in the filters group or the nodes group records that item and shows the matching
        /// context menu at the click point, converted to screen coordinates.
        /// </summary>
        private void RibbonControlShowCustomizationMenu(object sender, RibbonCustomizationMenuEventArgs e)
        {
            e.ShowCustomizationMenu = false;
            if (e.HitInfo != null && e.HitInfo.InGallery)
            {
                if (e.HitInfo.PageGroup.Name == "rpgFilters")
                {
                    // Remembered for OnFilterDelete and OnFilterEdit, which run when an entry of
                    // the filters popup menu is chosen.
                    menu_filter_item = e.HitInfo.GalleryItem;
                    e.ShowCustomizationMenu = false;
                    if (menu_filter_item != null)
                    {
                        view.AlterPopupMenu.ShowPopup(view.RibbonControl.PointToScreen(e.HitInfo.HitPoint));
                    }
                }
                else if (e.HitInfo.PageGroup.Name == "rpgNodes")
                {
                    // Remembered for OnDeleteNode.
                    menu_node_item = e.HitInfo.GalleryItem;
                    e.ShowCustomizationMenu = false;
                    if (menu_node_item != null)
                    {
                        view.NodesPopupMenu.ShowPopup(view.RibbonControl.PointToScreen(e.HitInfo.HitPoint));
                    }                    
                }
            }
        }

        /// <summary>
        /// Draws each category item as a solid swatch in the category's ARGB colour, read from the
        /// CategoryTO that GetCategoryData stores in Tag. Setting Handled suppresses the default
        /// image drawing.
        /// </summary>
        private void CategoriesCustomDrawItemImage(object sender, GalleryItemCustomDrawEventArgs e)
        {
            using (Brush brush = new SolidBrush(Color.FromArgb(((CategoryTO)e.Item.Tag).Colour)))
            {
                e.Cache.FillRectangle(brush, e.Bounds);
                e.Handled = true;
            }
        }

        /// <summary>
        /// When the stored "ViewNodes" option converts to true, runs the node-list handler once at
        /// startup with no command.
        /// </summary>
        private void InitialiseOptions()
        {            
            if (Convert.ToBoolean(services.GetOption("ViewNodes")))
            {
                OnNodeList(null);
            }
        }


        /// <summary>
        /// Rebuilds the category drop-down gallery from services.GetCategories each time it opens.
        /// It puts one gallery group per run of items that share a Filename.
        /// </summary>
        private void GetCategoryData()
        {
            List<CategoryTO> data = new List<CategoryTO>();
            string previous_filename = "";
            GalleryItemGroup gallery_item_group;
            int index = -1;


            data = services.GetCategories();
            view.CategoriesGalleryDropDown.Gallery.Groups.Clear();
            view.CategoriesGalleryDropDown.Gallery.AllowFilter = false;
            foreach (var item in data)
            {
                // A new group starts only when Filename differs from the previous item's, so the
                // grouping follows the list order. For example, files A, A, B, A give three
                // groups: A, B and A.
                if (item.Filename != previous_filename)
                {
                    gallery_item_group = new GalleryItemGroup();
                    gallery_item_group.Caption = item.Filename;                    
                    index = view.CategoriesGalleryDropDown.Gallery.Groups.Add(gallery_item_group);
                    previous_filename = item.Filename;
                }
                GalleryItem gallery_item = new GalleryItem();
                gallery_item.Caption = item.Title;
                gallery_item.Hint = item.Description;
                gallery_item.Tag = item;
                // index is the group most recently added, so each item joins the group of its own
                // run.
                view.CategoriesGalleryDropDown.Gallery.Groups[index].Items.Add(gallery_item);
            }         
        }
        
        /// <summary>
        /// Replaces the display text of coded grid cells. Loop 0 is shown as the panel text, and
        /// measurement, visible state and state category numbers are turned into text by the
        /// services.
        /// </summary>
        private void GridViewCustomDrawCell(object sender, DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventArgs e)
        {
            if (e.Column.FieldName == "Loop")
            {
                if (Convert.ToInt32(e.CellValue) == 0)
                {
                    e.DisplayText = resource_manager.GetString("Str_Panel");
                }
            }
            if (e.Column.FieldName == "Measurement")
            {
                e.DisplayText = services.GetMeasurementText(Convert.ToInt32(e.CellValue));
            }
            if (e.Column.FieldName == "VisibleState")
            {
                e.DisplayText = services.GetVisibleStateText(Convert.ToInt32(e.CellValue));
            }
            if (e.Column.FieldName == "StateCategory")
            {
                e.DisplayText = services.GetStateCategoryText(Convert.ToInt32(e.CellValue));
            }
        }

        /// <summary>
        /// The MRU tooltips are owner drawn: ToolTipPopup sizes them and ToolTipDraw paints them.
        /// </summary>
        private void InitialiseMrufList()
        {
            view.ToolTip.Draw += ToolTipDraw;
            view.ToolTip.Popup += ToolTipPopup; 
        }

        /// <summary>
        /// Rebuilds the application menu's recent-file labels from services.GetMrufList. Old labels
        /// are unbound from the "Mruf" command, removed and disposed before the new ones are
        /// created and bound.
        /// </summary>
        private void UpdateMrufList()
        {
            int counter; 
            AppMenuFileLabel appmenu_label;            
            List<string> filepath_list = new List<string>();

            filepath_list = services.GetMrufList();
            // Each old label is detached from the command first, so the command no longer refers
            // to controls that are about to be disposed.
            foreach (Control control in view.MrufPanel.Controls)            
            {
                command_manager.Commands["Mruf"].CommandInstances.Remove(control);
            }
            // The labels are copied out before Clear, because once they are cleared they can no
            // longer be reached through the panel to be disposed.
            Control[] old_labels = new Control[view.MrufPanel.Controls.Count];
            view.MrufPanel.Controls.CopyTo(old_labels, 0);
            view.MrufPanel.Controls.Clear();            
            // The list is reversed and the counter runs down because each new Top-docked label is
            // placed above the earlier ones. For [a, b, c], c gets &3 and a is added last, so a
            // sits on top as &1.
            filepath_list.Reverse();
            counter = filepath_list.Count;
            view.ToolTip.RemoveAll();
            foreach (Control old_label in old_labels)
            {
                old_label.Dispose();
            }
            foreach (string filepath in filepath_list)
            {
                appmenu_label = new AppMenuFileLabel();
                view.MrufPanel.Controls.Add(appmenu_label);
                appmenu_label.Tag = filepath;      
                appmenu_label.Text = services.GetFileName(filepath);
                appmenu_label.AutoHeight = true;
                appmenu_label.Dock = DockStyle.Top;
                // The leading & makes the number an access key in the caption.
                appmenu_label.Caption = string.Format("&{0}", counter);
            
                // The tooltip shows the full path, while the label text is only the file name from
                // services.GetFileName.
                view.ToolTip.SetToolTip(appmenu_label, filepath);              
                command_manager.Commands["Mruf"].CommandInstances.Add(appmenu_label);
                counter--;
            }         
        }       

        /// <summary>
        /// Rebuilds the NCF recent-file popup. Entries are numbered upward from 1 in list order, so
        /// the second path reads "&amp;2 " followed by the path.
        /// </summary>
        private void UpdateNCFMrufList()
        {
            int counter = 1;
            List<string> filepath_list = services.GetNCFMrufList();
            view.NCFMrufPopupMenu.ItemLinks.Clear();
            foreach (string filepath in filepath_list)
            {
                BarButtonItem barbutton = new BarButtonItem();
                barbutton.Caption = string.Format("&{0} {1}", counter, filepath);
                // The path kept in Tag is what NCFMrufItemClick passes to OpenNCFFile.
                barbutton.Tag = filepath;
                barbutton.ItemClick += NCFMrufItemClick;
                view.NCFMrufPopupMenu.AddItem(barbutton);
                counter++;
            }
        }

        private void NCFMrufItemClick(object sender, ItemClickEventArgs e)
        {
            OpenNCFFile((string)e.Item.Tag);
        }

        /// <summary>
        /// Sizes each tooltip to its text measured in the same bold Tahoma 8.5 font that
        /// ToolTipDraw uses. The two fonts must stay the same or the text will not fit.
        /// </summary>
        private void ToolTipPopup(object sender, PopupEventArgs e)
        {
            using (Font tooltipFont = new Font("Tahoma", 8.5F, FontStyle.Bold))
            {
                Size size = TextRenderer.MeasureText(view.ToolTip.GetToolTip(e.AssociatedControl), tooltipFont);
                // Adds 7 to the height, giving vertical room that ToolTipDraw centres the text in.
                // A text 14 high gets a box 21 high and is drawn 3.5 down.
                size.Height += 7;
                e.ToolTipSize = size;
            }
        }

        /// <summary>
        /// Paints the tooltip itself: a vertical gradient from white to backgroundGradientBegin, a
        /// one-pixel border, then the text centred without wrapping.
        /// </summary>
        private void ToolTipDraw(object sender, DrawToolTipEventArgs e)
        {   
            Color backgroundGradientBegin = Color.FromArgb(205, 220, 241);
            Color borderColor = Color.FromArgb(155, 171, 190);
            Brush backBrush = new System.Drawing.Drawing2D.LinearGradientBrush(e.Bounds, Color.White, backgroundGradientBegin, System.Drawing.Drawing2D.LinearGradientMode.Vertical);
            e.Graphics.FillRectangle(backBrush, e.Bounds);            
            backBrush.Dispose();
            Pen borderPen = new Pen(borderColor);
            // Width and height are reduced by one because DrawRectangle covers one pixel beyond
            // its size, which would put the right and bottom edges outside the bounds.
            e.Graphics.DrawRectangle(borderPen, e.Bounds.X, e.Bounds.Y, e.Bounds.Width - 1, e.Bounds.Height - 1);
            borderPen.Dispose();
            using(StringFormat format = new StringFormat())
            {
                format.Alignment = StringAlignment.Center;
                // File paths may contain &, so hotkey processing is turned off to draw it
                // literally instead of as an underline.
                format.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
                format.FormatFlags = StringFormatFlags.NoWrap;           
                Brush foreBrush = new SolidBrush(Color.FromArgb(40, 86, 130));  
                using (Font tooltipFont = new Font("Tahoma", 8.5F, FontStyle.Bold))
                {
                    RectangleF layoutRectangle = e.Bounds;
                    // Shifts the layout rectangle down by half the spare height, centring the
                    // single text line vertically.
                    layoutRectangle.Offset(0, (e.Bounds.Height - e.Graphics.MeasureString(e.ToolTipText, tooltipFont).Height) / 2);
                    e.Graphics.DrawString(e.ToolTipText, tooltipFont, foreBrush, layoutRectangle, format);        
                    foreBrush.Dispose();
                }
            }
        }

        /// <summary>
        /// Sets the menu captions of the Save As and Print sub-items from resources.
        /// </summary>
        private void InitialiseStrings()
        {
            view.SaveAsSubItem.MenuCaption = resource_manager.GetString("Str_Save_As_Caption");
            view.PrintSubItem.MenuCaption = resource_manager.GetString("Str_Print_Active_View");            
        }

        /// <summary>
        /// Sets only the shortcut text displayed next to each button, taken from resources. Which
        /// keys trigger each command is not decided here.
        /// </summary>
        private void InitialiseShortcuts()
        {
            view.NewButton.ItemShortcut.DisplayString = resource_manager.GetString("Str_Ctrl_N");
            view.OpenButton.ItemShortcut.DisplayString = resource_manager.GetString("Str_Ctrl_O");            
            view.SaveButton.ItemShortcut.DisplayString = resource_manager.GetString("Str_Ctrl_S");
            view.SaveAsSubItem.ItemShortcut.DisplayString = resource_manager.GetString("Str_F12");
            view.SaveAsButton.ItemShortcut.DisplayString = resource_manager.GetString("Str_F12");
            view.PrintSubItem.ItemShortcut.DisplayString = resource_manager.GetString("Str_Ctrl_P");
            view.PrintButton.ItemShortcut.DisplayString = resource_manager.GetString("Str_Ctrl_P");
            view.PasteButton.ItemShortcut.DisplayString = resource_manager.GetString("Str_Ctrl_V");
            view.CutButton.ItemShortcut.DisplayString = resource_manager.GetString("Str_Ctrl_X");
            view.CopyButton.ItemShortcut.DisplayString = resource_manager.GetString("Str_Ctrl_C");
            view.DownloadButton.ItemShortcut.DisplayString = resource_manager.GetString("Str_F11");
            view.HelpButton.ItemShortcut.DisplayString = resource_manager.GetString("Str_Ctrl_F1");
            
            view.ExpandAllButton.ItemShortcut.DisplayString = resource_manager.GetString("Str_Ctrl_Add");
            view.CollapseAllButton.ItemShortcut.DisplayString = resource_manager.GetString("Str_Ctrl_Subtract");
            view.SelectAllButton.ItemShortcut.DisplayString = resource_manager.GetString("Str_Ctrl_A");

            view.ExpandGroupButton.ItemShortcut.DisplayString = resource_manager.GetString("Str_Add");
            view.CollapseGroupButton.ItemShortcut.DisplayString = resource_manager.GetString("Str_Subtract");
        }

        /// <summary>
        /// Fills the COM port combo with the ports the services report and preselects the port in
        /// use. When the services return null for the port in use, nothing is preselected.
        /// </summary>
        private void InitialiseComPort()
        {
            string selected = "";
            string[] ports = this.services.GetAvailableComPorts();

            this.view.ComPortsCombo.Items.AddRange(ports);
            selected = this.services.GetComPortInUse();
            if (selected != null)
            {
                view.ComPortEditItem.EditValue = selected;
            }
        }

        /// <summary>
        /// Adds every stored filter to the ribbon filter gallery between BeginUpdate and EndUpdate,
        /// so the gallery is laid out once rather than per item.
        /// </summary>
        private void InitialiseFilters()
        {
            view.FiltersGallery.BeginUpdate();
            List<FilterTO> data = services.GetFilters();
            foreach (var item in data)
            {
                AddFilterToGallery(item);
            }
            view.FiltersGallery.Gallery.RefreshGallery();
            view.FiltersGallery.EndUpdate();
        }

        /// <summary>
        /// Clicks on either the ribbon gallery or its drop-down go to SetFilter as user clicks, so
        /// clicking the selected filter again toggles it off.
        /// </summary>
        private void InitialiseFiltersDropDown()
        {         
            view.FiltersGalleryDropDown.GalleryItemClick += FiltersGalleryDropDownGalleryItemClick;            
            view.FiltersGallery.GalleryItemClick += FiltersGalleryItemClick;            
        }

        /// <summary>
        /// Creates the command manager and registers every command group. Command names are string
        /// keys that must match exactly in later lookups such as Commands["Mruf"].
        /// </summary>
        private void InitialiseCommandManager()
        {
            command_manager = new CommandManager();
            InitialiseFormCommands();
            InitialiseEditCommands();
            InitialiseFileCommands();
            InitialiseViewCommands();
            InitialiseFilterCommands();
            InitialiseCategoryCommands();
            InitialiseCommunicationCommands();
            InitialiseGridCommands();
            InitialiseSimulationCommands();                                  
        }             

        /// <summary>
        /// The FormClosing event of the view is wired to the command by event name, so OnClosing
        /// receives the FormClosingEventArgs in cmd.Value and can cancel the close through it.
        /// </summary>
        private void InitialiseFormCommands()
        {
            command_manager.Commands.Add(new Command("FormClosing", OnClosing, null));
            command_manager.Commands["FormClosing"].CreateEventHandler(view, view.GetType(), "FormClosing");                                                                                                            
        }                                                                     

        /// <summary>
        /// Each Command takes a name, an execute delegate and an update delegate; null means none.
        /// CommandInstances lists the controls the command drives. "Mruf" gets no instance here,
        /// because UpdateMrufList binds each recent-file label to it.
        /// </summary>
        private void InitialiseFileCommands()
        {
            command_manager.Commands.Add(new Command("FileNew", OnNew, UpdateNewCommand));
            command_manager.Commands.Add(new Command("FileOpen", OnOpen, UpdateOpenCommand));
            command_manager.Commands.Add(new Command("FileSave", OnSave, UpdateSaveCommand));            
            command_manager.Commands.Add(new Command("FileSaveAs", OnSaveAs, UpdateSaveAsCommand));
            command_manager.Commands.Add(new Command("FileSaveAsSubItem", OnSaveAsSubItem, UpdateSaveAsSubItemCommand));
            command_manager.Commands.Add(new Command("FileSaveAsPdf", OnSaveAsPdf, UpdateSaveAsPdfCommand));
            command_manager.Commands.Add(new Command("FileSaveAsHtml", OnSaveAsHtml, UpdateSaveAsHtmlCommand));
            command_manager.Commands.Add(new Command("FileSaveAsXlsx", OnSaveAsXlsx, UpdateSaveAsXlsxCommand));            
            command_manager.Commands.Add(new Command("FilePrint", OnPrint, UpdatePrintCommand));
            command_manager.Commands.Add(new Command("FileQuickPrint", OnQuickPrint, UpdateQuickPrintCommand));
            command_manager.Commands.Add(new Command("Close", OnClose, UpdateCloseCommand));
            command_manager.Commands.Add(new Command("Help", OnHelp, null));
            command_manager.Commands.Add(new Command("Mruf", OnMruf, UpdateMrufCommand));
            command_manager.Commands.Add(new Command("Options", OnOptions, null));

            command_manager.Commands["FileNew"].CommandInstances.Add(view.NewButton);
            command_manager.Commands["FileOpen"].CommandInstances.Add(view.OpenButton);
            command_manager.Commands["FileSave"].CommandInstances.Add(view.SaveButton);
            command_manager.Commands["FileSaveAsSubItem"].CommandInstances.Add(view.SaveAsSubItem);
            command_manager.Commands["FileSaveAs"].CommandInstances.Add(view.SaveAsButton);
            command_manager.Commands["FileSaveAsHtml"].CommandInstances.Add(view.SaveAsHtmlButton);
            command_manager.Commands["FileSaveAsPdf"].CommandInstances.Add(view.SaveAsPdfButton);
            command_manager.Commands["FileSaveAsXlsx"].CommandInstances.Add(view.SaveAsXlsxButton);            
            command_manager.Commands["FilePrint"].CommandInstances.Add(view.PrintButton);
            // Print is bound to both the button and the sub-item, so both share one handler and
            // one enabled state.
            command_manager.Commands["FilePrint"].CommandInstances.Add(view.PrintSubItem);
            command_manager.Commands["FileQuickPrint"].CommandInstances.Add(view.QuickPrintButton);            
            command_manager.Commands["Help"].CommandInstances.Add(view.HelpButton);
            command_manager.Commands["Options"].CommandInstances.Add(view.OptionsButton);            
            command_manager.Commands["Close"].CommandInstances.Add(view.CloseButton);
        }

        /// <summary>
        /// Cut and Copy are registered with execute and update delegates whose bodies are empty.
        /// </summary>
        private void InitialiseEditCommands()
        {
            command_manager.Commands.Add(new Command("EditCopy", OnCopy, UpdateCopyCommand));
            command_manager.Commands.Add(new Command("EditPaste", OnPaste, UpdatePasteCommand));
            command_manager.Commands.Add(new Command("EditCut", OnCut, UpdateCutCommand));
            command_manager.Commands.Add(new Command("EditSelectAll", OnSelectAll, UpdateSelectAllCommand));
            command_manager.Commands["EditCut"].CommandInstances.Add(view.CutButton);
            command_manager.Commands["EditCopy"].CommandInstances.Add(view.CopyButton);
            command_manager.Commands["EditPaste"].CommandInstances.Add(view.PasteButton);
            command_manager.Commands["EditSelectAll"].CommandInstances.Add(view.SelectAllButton);
        }

        /// <summary>
        /// The view-by commands regroup the maintenance grid. "ViewAutoExpand" is bound to the
        /// editor of the auto-expand item, and its checked value reaches OnAutoExpand in cmd.Value.
        /// </summary>
        private void InitialiseViewCommands()
        {            
            command_manager.Commands.Add(new Command("ViewByNode", OnViewByNode, UpdateViewByNode));
            command_manager.Commands.Add(new Command("ViewByZone", OnViewByZone, UpdateViewByZone));
            command_manager.Commands.Add(new Command("ViewByDeviceType", OnViewByDeviceType, UpdateViewByDeviceType));
            command_manager.Commands.Add(new Command("ViewByLoop", OnViewByLoop, UpdateViewByLoop));
            command_manager.Commands.Add(new Command("ViewAllDevices", OnViewAllDevices, UpdateViewAllDevices));
            command_manager.Commands.Add(new Command("ViewNodes", OnNodeList, null));
            command_manager.Commands.Add(new Command("ViewAutoExpand", OnAutoExpand, null));
            command_manager.Commands["ViewByNode"].CommandInstances.Add(view.ViewByNodeButton);
            command_manager.Commands["ViewByZone"].CommandInstances.Add(view.ViewByZoneButton);
            command_manager.Commands["ViewByDeviceType"].CommandInstances.Add(view.ViewByDeviceType);
            command_manager.Commands["ViewByLoop"].CommandInstances.Add(view.ViewByLoopButton);
            command_manager.Commands["ViewAllDevices"].CommandInstances.Add(view.ViewAllButton);
            command_manager.Commands["ViewNodes"].CommandInstances.Add(view.ViewNodesButton);
            command_manager.Commands["ViewAutoExpand"].CommandInstances.Add(view.AutoExpandEditItem.Edit);            
        }

        /// <summary>
        /// Delete and Edit act on menu_filter_item, the filter that was right-clicked, rather than
        /// on the selected filter.
        /// </summary>
        private void InitialiseFilterCommands()
        {
            command_manager.Commands.Add(new Command("FilterNew", OnFilterNew, null));
            command_manager.Commands.Add(new Command("FilterManage", OnFilterManage, null));
            command_manager.Commands.Add(new Command("FilterDelete", OnFilterDelete, null));
            command_manager.Commands.Add(new Command("FilterEdit", OnFilterEdit, null));
            command_manager.Commands["FilterNew"].CommandInstances.Add(view.NewFilterButton);
            command_manager.Commands["FilterManage"].CommandInstances.Add(view.ManageFiltersButton);
            command_manager.Commands["FilterDelete"].CommandInstances.Add(view.DeleteButton);
            command_manager.Commands["FilterEdit"].CommandInstances.Add(view.EditButton);
        }

        /// <summary>
        /// Category commands. The categories drop-down is refilled from the services just before it
        /// opens.
        /// </summary>
        private void InitialiseCategoryCommands()
        {
            command_manager.Commands.Add(new Command("CategoryNew", OnCategoryNew, null));
            command_manager.Commands.Add(new Command("CategoryManage", OnCategoryManage, null));            
            command_manager.Commands.Add(new Command("CategoryAssignGallery", OnCategoryAssignGallery, null));
            // "CategoryAssign" has no execute delegate; it only enables or disables its button
            // through CanAssignCategory.
            command_manager.Commands.Add(new Command("CategoryAssign", null, UpdateCategoryAssign));
            command_manager.Commands.Add(new Command("CategoryUnAssign", OnCategoryUnassign, UpdateCategoryUnassign));
            command_manager.Commands["CategoryNew"].CommandInstances.Add(view.NewCategoryButton);
            command_manager.Commands["CategoryManage"].CommandInstances.Add(view.ManageCategoriesButton);            
            command_manager.Commands["CategoryAssign"].CommandInstances.Add(view.AssignCategoriesButton);
            // The gallery itself is the command instance, and OnCategoryAssignGallery reads the
            // clicked CategoryTO from cmd.Value.
            command_manager.Commands["CategoryAssignGallery"].CommandInstances.Add(view.CategoriesGalleryDropDown.Gallery);                                                                            
            command_manager.Commands["CategoryUnAssign"].CommandInstances.Add(view.UnAssignCategoryButton);

            view.CategoriesGalleryDropDown.BeforePopup += CategoriesGalleryDropDownBeforePopup;
        }

        /// <summary>
        /// The COM port command is bound to both the combo and its edit item, so both are disabled
        /// together during communication.
        /// </summary>
        private void InitialiseCommunicationCommands()
        {
            command_manager.Commands.Add(new Command("CommunicationDownload", OnCommunicationDownload, UpdateDownloadCommand));
            command_manager.Commands.Add(new Command("CommunicationCancelDownload", OnCommunicationCancelDownload, UpdateCancelDownloadCommand));
            command_manager.Commands.Add(new Command("CommunicationComPort", OnCommunicationComPortChange, UpdateComPortCommand));
            command_manager.Commands["CommunicationDownload"].CommandInstances.Add(view.DownloadButton);
            command_manager.Commands["CommunicationCancelDownload"].CommandInstances.Add(view.CancelDownloadButton);
            command_manager.Commands["CommunicationComPort"].CommandInstances.Add(view.ComPortsCombo);
            command_manager.Commands["CommunicationComPort"].CommandInstances.Add(view.ComPortEditItem);
        }

        /// <summary>
        /// Grid commands for expanding, collapsing and deleting nodes.
        /// </summary>
        private void InitialiseGridCommands()
        {
            command_manager.Commands.Add(new Command("ExpandAll", OnExpandAll, UpdateExpandAllCommand));
            command_manager.Commands.Add(new Command("CollapseAll", OnCollapseAll, UpdateCollapseAllCommand));
            command_manager.Commands.Add(new Command("DeleteNode", OnDeleteNode, UpdateDeleteNodeCommand));
            command_manager.Commands["ExpandAll"].CommandInstances.Add(view.ExpandAllButton);
            command_manager.Commands["CollapseAll"].CommandInstances.Add(view.CollapseAllButton);
            command_manager.Commands["DeleteNode"].CommandInstances.Add(view.DeleteNodeButton);
        }

        /// <summary>
        /// The five state buttons share UpdateSimulateButtonCommand. "SimulateClear" only enables
        /// its sub-item, while the four clear actions under it have execute delegates and no update
        /// delegates.
        /// </summary>
        private void InitialiseSimulationCommands()
        {
            command_manager.Commands.Add(new Command("ImportNCF", OnImportNCF, UpdateImportNCFButtonCommand));
            command_manager.Commands.Add(new Command("SimulateActivate", OnSimulateActivate, UpdateSimulateButtonCommand));       
            command_manager.Commands.Add(new Command("SimulateFault", OnSimulateFault, UpdateSimulateButtonCommand));
            command_manager.Commands.Add(new Command("SimulateNormal", OnSimulateNormal, UpdateSimulateButtonCommand));
            command_manager.Commands.Add(new Command("SimulateDisable", OnSimulateDisable, UpdateSimulateButtonCommand));
            command_manager.Commands.Add(new Command("SimulateEnable", OnSimulateEnable, UpdateSimulateButtonCommand));
            command_manager.Commands.Add(new Command("SimulateClear", null, UpdateSimulateClearButtonCommand));
            command_manager.Commands.Add(new Command("SimulateClearAll", OnSimulateClearAll, null));
            command_manager.Commands.Add(new Command("SimulateClearActive", OnSimulateClearActive, null));
            command_manager.Commands.Add(new Command("SimulateClearFault", OnSimulateClearFault, null));
            command_manager.Commands.Add(new Command("SimulateClearDisabled", OnSimulateClearDisabled, null));
            command_manager.Commands.Add(new Command("SimulationCommunicationConnect", OnConnectSimulation, UpdateConnectSimulationCommand));
            command_manager.Commands.Add(new Command("SimulationCommunicationDisconnect", OnDisconnectSimulation, UpdateDisconnectSimulationCommand));            
            command_manager.Commands["ImportNCF"].CommandInstances.Add(view.ImportNCFButton);
            command_manager.Commands["SimulateActivate"].CommandInstances.Add(view.ActivateStateButton);            
            command_manager.Commands["SimulateFault"].CommandInstances.Add(view.FaultStateButton);
            command_manager.Commands["SimulateNormal"].CommandInstances.Add(view.NormalStateButton);        
            command_manager.Commands["SimulateDisable"].CommandInstances.Add(view.DisableStateButton);                             
            command_manager.Commands["SimulateEnable"].CommandInstances.Add(view.EnableStateButton);
            command_manager.Commands["SimulateClear"].CommandInstances.Add(view.ClearStateSubItem);
            command_manager.Commands["SimulateClearAll"].CommandInstances.Add(view.ClearAllButton);
            command_manager.Commands["SimulateClearActive"].CommandInstances.Add(view.ClearActiveStateButton);
            command_manager.Commands["SimulateClearFault"].CommandInstances.Add(view.ClearFaultStateButton);
            command_manager.Commands["SimulateClearDisabled"].CommandInstances.Add(view.ClearDisabledStateButton);
            command_manager.Commands["SimulationCommunicationConnect"].CommandInstances.Add(view.ConnectSimulationButton);
            command_manager.Commands["SimulationCommunicationDisconnect"].CommandInstances.Add(view.DisconnectSimulationButton);            
        }

        #region Command Handlers          
  
        /// <summary>
        /// Decides whether the window may close, in this order. Communication in progress cancels
        /// the close with a warning. An NCF import in progress cancels it silently. Unsaved changes
        /// prompt to save, and a Cancel from the prompt or the save dialog cancels the close.
        /// Otherwise the layouts are saved and the services cleaned up.
        /// </summary>
        public void OnClosing(Command cmd)
        {
            // Starts as OK, so a clean document skips the prompt and reaches the layout saving
            // below.
            DialogResult result = DialogResult.OK;
            if (services.IsCommunicating)
            {
                ((FormClosingEventArgs)cmd.Value).Cancel = true;
                dialog_factory = new WarningDialogFactory();
                var dialog = dialog_factory.GetDialogForm(resource_manager.GetString("Str_Cannot_Close"));
                dialog.ShowDialog(view.MainForm);
                dialog.Dispose();
                return;
            }
            else if (services.ImportingNCFFile)
            {
                ((FormClosingEventArgs)cmd.Value).Cancel = true;
                return;
            }
            else if (services.IsDirty)
            {
                result = view.ShowYesNoDialog(resource_manager.GetString("Str_App_Name"), resource_manager.GetString("Str_Save_Existing"));
                if (result == DialogResult.Yes)
                {
                    // SaveToFile returns Cancel when the user dismisses the save dialog, which is
                    // caught by the check below.
                    result = SaveToFile(false);                    
                }
            }
            if (result == DialogResult.Cancel)
            {
                ((FormClosingEventArgs)cmd.Value).Cancel = true;
                return;
            }
            // Both child views persist their layouts under the Store folder before the services
            // are cleaned up.
            viewSimulationPresenter.SaveLayout(services.ApplicationDataPath + "\\Store\\sim.xml");
            viewMaintenancePresenter.SaveLayout(services.ApplicationDataPath + "\\Store\\maint");
            services.Cleanup();
        }

        /// <summary>
        /// New, Open, Close and MRU entries are all disabled while communicating or importing an
        /// NCF file.
        /// </summary>
        public void UpdateNewCommand(Command cmd)
        {
            cmd.Enabled = !services.IsCommunicating && !services.ImportingNCFFile;
        }

        public void UpdateOpenCommand(Command cmd)
        {
            cmd.Enabled = !services.IsCommunicating && !services.ImportingNCFFile; 
        }

        /// <summary>
        /// Save also needs unsaved changes and no wait cursor. The wait cursor is shown while a
        /// file loads or saves and while a simulate action runs.
        /// </summary>
        public void UpdateSaveCommand(Command cmd)
        {
            cmd.Enabled = services.IsDirty && !services.IsCommunicating && !services.ImportingNCFFile && view.Cursor != Cursors.WaitCursor;    
        }

        /// <summary>
        /// Save As, export, print, select-all and the view and expand commands are enabled only
        /// while the document has data.
        /// </summary>
        public void UpdateSaveAsSubItemCommand(Command cmd)
        {   
            cmd.Enabled = !services.IsEmpty;            
        }

        public void UpdateSaveAsCommand(Command cmd)
        {
            cmd.Enabled = !services.IsEmpty;
        }

        public void UpdateSaveAsHtmlCommand(Command cmd)
        {
            cmd.Enabled = !services.IsEmpty;
        }

        public void UpdateSaveAsPdfCommand(Command cmd)
        {
            cmd.Enabled = !services.IsEmpty;
        }

        public void UpdateSaveAsXlsxCommand(Command cmd)
        {
            cmd.Enabled = !services.IsEmpty;
        }      

        public void UpdatePrintCommand(Command cmd)
        {
            cmd.Enabled = !services.IsEmpty;
        }

        public void UpdateQuickPrintCommand(Command cmd)
        {
            cmd.Enabled = !services.IsEmpty;
        }

        public void UpdateCloseCommand(Command cmd)
        {
            cmd.Enabled = !services.IsCommunicating && !services.ImportingNCFFile;           
        }        

        public void UpdateMrufCommand(Command cmd)
        {
            cmd.Enabled = !services.IsCommunicating && !services.ImportingNCFFile;
        }

        public void UpdateCutCommand(Command cmd)
        {
        }

        public void UpdateCopyCommand(Command cmd)
        {

        }

        public void UpdateSelectAllCommand(Command cmd)
        {
            cmd.Enabled = !services.IsEmpty;
        }

        /// <summary>
        /// Paste follows the clipboard's text content and is always disabled while the window is
        /// minimised.
        /// </summary>
        public void UpdatePasteCommand(Command cmd)
        {
            if (view.MainForm.WindowState != FormWindowState.Minimized)
            {
                cmd.Enabled = Clipboard.ContainsText();
            }
            else
            {
                cmd.Enabled = false;
            }
        }

        public void OnNew(Command cmd)
        {            
            New();
        }

        public void OnOpen(Command cmd)
        {            
            Open(null);            
        }

        /// <summary>
        /// A command handler (delegate) for the Save Command 
        /// <seealso cref="Save"/>
        /// </summary>
        /// <param name="cmd"> <see cref="ServiceTool.CommandManagement.Command"/> The Command Data and Control</param>        
        public void OnSave(Command cmd)
        {
            Save();
        }

        /// <summary>
        /// The application menu is closed first so the save dialog is not shown over it.
        /// </summary>
        public void OnSaveAsSubItem(Command cmd)
        {
            view.ApplicationMenu.HidePopup();
            SaveAs();
        }

        public void OnSaveAs(Command cmd)
        {
            SaveAs();
        }

        /// <summary>
        /// With no filter selected, the export is labelled with a space followed by the "all"
        /// resource text. Otherwise it is labelled with the selected filter's caption. Save as PDF,
        /// save as XLSX, print and quick print pick their label the same way.
        /// </summary>
        public void OnSaveAsHtml(Command cmd)
        {
            string filter = " " + resource_manager.GetString("Str_All");
            if (selected_filter_item != null)
            {
                filter = selected_filter_item.Caption;
            }
            viewMaintenancePresenter.SaveAsHtml(filter);
        }

        public void OnSaveAsPdf(Command cmd)
        {
            string filter = " " + resource_manager.GetString("Str_All");
            if (selected_filter_item != null)
            {
                filter = selected_filter_item.Caption;
            }
            viewMaintenancePresenter.SaveAsPdf(filter);
        }

        public void OnSaveAsXlsx(Command cmd)
        {
            string filter = " " + resource_manager.GetString("Str_All");
            if (selected_filter_item != null)
            {
                filter = selected_filter_item.Caption;
            }
            viewMaintenancePresenter.SaveAsXlsx(filter);   
        }        

        /// <summary>
        /// Hides the application menu, then prints the maintenance view with the same filter label
        /// as the exports.
        /// </summary>
        public void OnPrint(Command cmd)
        {
            view.ApplicationMenu.HidePopup();
            string filter = " " + resource_manager.GetString("Str_All");
            if (selected_filter_item != null)
            {
                filter = selected_filter_item.Caption;
            }
            viewMaintenancePresenter.SendToPrinter(filter); 
        }

        public void OnQuickPrint(Command cmd)
        {
            view.ApplicationMenu.HidePopup();
            string filter = " " + resource_manager.GetString("Str_All");
            if (selected_filter_item != null)
            {
                filter = selected_filter_item.Caption;
            }
            viewMaintenancePresenter.QuickPrint(filter); 
        }

        /// <summary>
        /// A command handler (delegate) that closes the application
        /// </summary>
        /// <param name="cmd"> <see cref="ServiceTool.CommandManagement.Command"/> The Command Data and Control</param>
        public void OnClose(Command cmd)
        {
            // Closing goes through the FormClosing command, so OnClosing can still cancel it.
            view.Close();
        }

        /// <summary>
        /// A command handler (delegate) that displays the about dialog.
        /// <para>
        /// Uses the <c cref="ServiceTool.FormFactory.DialogFormFactory">DialogFormFactory</c>
        /// to obtain the correct pre-configured dialog form to display
        ///</para>        
        /// </summary>
        /// <param name="cmd"> <see cref="ServiceTool.CommandManagement.Command"/> The Command Data and Control</param>
        public void OnHelp(Command cmd)
        {   
            // The About dialog gets the services object from its factory and is disposed once it
            // closes.
            dialog_factory = new ViewAboutFactory();            
            var dialog = dialog_factory.GetDialogForm(services);
            dialog.ShowDialog(view.MainForm);
            dialog.Dispose();
        }

        /// <summary>
        /// A command handler (delegate) that displays the options dialog.
        /// <para>
        /// Uses the <c cref="ServiceTool.FormFactory.DialogFormFactory">DialogFormFactory</c>
        /// to obtain the correct pre-configured dialog form to display.
        ///</para>        
        /// </summary>
        /// <param name="cmd"> <see cref="ServiceTool.CommandManagement.Command"/> The Command Data and Control</param>
        public void OnOptions(Command cmd)
        {
            dialog_factory = new ViewOptionsFactory();
            var dialog = dialog_factory.GetDialogForm(services);
            // The menu is hidden after the dialog is created and before it is shown modally.
            view.ApplicationMenu.HidePopup();
            dialog.ShowDialog(view.MainForm);
            dialog.Dispose();
        }

        /// <summary>
        /// A command handler (delegate) that opens a file from the MRU (most recently used) list
        /// </summary>
        /// <param name="cmd"> <see cref="ServiceTool.CommandManagement.Command"/> The Command Data and Control</param>
        public void OnMruf(Command cmd)
        {
            // The value carried by the command is converted to a string and opened as a path. Open
            // still asks to save unsaved changes first.
            view.ApplicationMenu.HidePopup();
            Open(Convert.ToString(cmd.Value));            
        }

        /// <summary>
        /// A command handler (delegate) for Cut
        /// </summary>
        /// <param name="cmd"> <see cref="ServiceTool.CommandManagement.Command"/> The Command Data and Control</param>
        public void OnCut(Command cmd)
        {
            
        }

        /// <summary>
        /// A command handler (delegate) for Copy
        /// </summary>
        /// <param name="cmd"> <see cref="ServiceTool.CommandManagement.Command"/> The Command Data and Control</param>
        public void OnCopy(Command cmd)
        {
            
        }

        /// <summary>
        /// A command handler (delegate) for Paste
        /// </summary>
        /// <param name="cmd"> <see cref="ServiceTool.CommandManagement.Command"/> The Command Data and Control</param>
        public void OnPaste(Command cmd)
        {
            
        }

        /// <summary>
        /// A command handler (delegate) for Select All
        /// </summary>
        /// <param name="cmd"> <see cref="ServiceTool.CommandManagement.Command"/> The Command Data and Control</param>
        public void OnSelectAll(Command cmd)
        {
            // Select All acts on the maintenance grids only.
            viewMaintenancePresenter.SelectAll();
        }

        public void UpdateViewByNode(Command cmd)
        {
            cmd.Enabled = !services.IsEmpty;
        }

        public void UpdateViewByZone(Command cmd)
        {
            cmd.Enabled = !services.IsEmpty;
        }

        public void UpdateViewByDeviceType(Command cmd)
        {
            cmd.Enabled = !services.IsEmpty;
        }

        public void UpdateViewByLoop(Command cmd)
        {
            cmd.Enabled = !services.IsEmpty;
        }

        public void UpdateViewAllDevices(Command cmd)
        {
            cmd.Enabled = !services.IsEmpty;
        }

        public void OnViewByNode(Command cmd)
        {
            viewMaintenancePresenter.ViewByNode();
        }

        public void OnViewByZone(Command cmd)
        {
            viewMaintenancePresenter.ViewByZone();
        }

        public void OnViewByDeviceType(Command cmd)
        {
            viewMaintenancePresenter.ViewByDeviceType();
        }

        public void OnViewByLoop(Command cmd)
        {
            viewMaintenancePresenter.ViewByLoop();
        }

        public void OnViewAllDevices(Command cmd)
        {
            viewMaintenancePresenter.ViewAllDevices();
        }

        /// <summary>
        /// cmd.Value is cast straight to bool, so the bound auto-expand editor must supply a
        /// boolean.
        /// </summary>
        public void OnAutoExpand(Command cmd)
        {
            viewMaintenancePresenter.AutoExpandGroups((bool)cmd.Value);
        }

        public void OnNodeList(Command cmd)
        {
        }

        /// <summary>
        /// A command handler (delegate) for adding a new filter.
        /// </summary>
        /// <param name="cmd"> <see cref="ServiceTool.CommandManagement.Command"/> The Command Data and Control</param>
        public void OnFilterNew(Command cmd)
        {
            // The filter dialogs get the services object from their factories and are disposed
            // after they close.
            dialog_factory = new NewFilterFactory();
            var dialog = dialog_factory.GetDialogForm(services);
            dialog.ShowDialog(view.MainForm);
            dialog.Dispose();      
        }

        /// <summary>
        /// A command handler (delegate) for managing filters.
        /// </summary>
        /// <param name="cmd"> <see cref="ServiceTool.CommandManagement.Command"/> The Command Data and Control</param>
        public void OnFilterManage(Command cmd)
        {
            dialog_factory = new ManageFilterFilesFactory();
            var dialog = dialog_factory.GetDialogForm(services);
            dialog.ShowDialog(view.MainForm);
            dialog.Dispose();     
        }

        /// <summary>
        /// A command handler (delegate) for deleting a filter.
        /// </summary>
        /// <param name="cmd"> <see cref="ServiceTool.CommandManagement.Command"/> The Command Data and Control</param>
        public void OnFilterDelete(Command cmd)
        {   
            // Only FilterId is set on the transfer object, taken from the right-clicked gallery
            // item's Tag.
            FilterTO filterto = new FilterTO();
            filterto.FilterId = Convert.ToInt32(menu_filter_item.Tag);
            services.DeleteFilter(filterto);     
        }

        /// <summary>
        /// A command handler (delegate) for editing a filter.
        /// </summary>
        /// <param name="cmd"> <see cref="ServiceTool.CommandManagement.Command"/> The Command Data and Control</param>
        public void OnFilterEdit(Command cmd)
        {
            // The edit dialog is the new-filter dialog opened with an existing filter id.
            int filter_id = Convert.ToInt32(menu_filter_item.Tag);
            dialog_factory = new NewFilterFactory();
            var dialog = dialog_factory.GetDialogForm(services, filter_id);
            dialog.ShowDialog(view.MainForm);
            dialog.Dispose();     
        }

        /// <summary>
        /// A command handler (delegate) for adding a new category.
        /// </summary>
        /// <param name="cmd"> <see cref="ServiceTool.CommandManagement.Command"/> The Command Data and Control</param>
        public void OnCategoryNew(Command cmd)
        {
            // Category dialogs follow the same create, show modally and dispose pattern as the
            // filter dialogs.
            dialog_factory = new NewCategoryFactory();
            var dialog = dialog_factory.GetDialogForm(services);
            dialog.ShowDialog(view.MainForm);
            dialog.Dispose();     
        }

        /// <summary>
        /// A command handler (delegate) for managing categories.
        /// <para>
        /// Uses the <c cref="ServiceTool.FormFactory.DialogFormFactory">DialogFormFactory</c>
        /// to obtain the correct pre-configured dialog form to display.
        ///</para>        
        /// </summary>
        /// <param name="cmd"> <see cref="ServiceTool.CommandManagement.Command"/> The Command Data and Control</param>
        public void OnCategoryManage(Command cmd)
        {
            dialog_factory = new ManageCategoryFilesFactory();
            var dialog = dialog_factory.GetDialogForm(services);
            dialog.ShowDialog(view.MainForm);
            dialog.Dispose();     
        }

        /// <summary>
        /// A command handler (delegate) for assigning category
        /// </summary>
        /// <param name="cmd"> <see cref="ServiceTool.CommandManagement.Command"/> The Command Data and Control</param>
        public void OnCategoryAssignGallery(Command cmd)
        {
            // The drop-down is closed before the chosen category is assigned to the maintenance
            // grid's selection.
            view.CategoriesGalleryDropDown.HidePopup();
            viewMaintenancePresenter.AssignCategories((CategoryTO)cmd.Value);
        }

        /// <summary>
        /// A command handler (delegate) for unassigning categories
        /// </summary>
        /// <param name="cmd"> <see cref="ServiceTool.CommandManagement.Command"/> The Command Data and Control</param>
        public void OnCategoryUnassign(Command cmd)
        {
            viewMaintenancePresenter.UnAssignCategories();
        }

        /// <summary>
        /// An update (delegate) for Assigning of categories.
        /// </summary>
        /// <param name="cmd"> <see cref="ServiceTool.CommandManagement.Command"/> The Command Data and Control</param>
        public void UpdateCategoryAssign(Command cmd)
        {            
            // Enabled only when the maintenance presenter reports that the current selection can
            // take a category.
            cmd.Enabled = viewMaintenancePresenter.CanAssignCategory();
        }

        /// <summary>
        /// An update (delegate) for unassigning of categories.
        /// </summary>
        /// <param name="cmd"> <see cref="ServiceTool.CommandManagement.Command"/> The Command Data and Control</param>
        public void UpdateCategoryUnassign(Command cmd)
        {
            cmd.Enabled = viewMaintenancePresenter.CanUnassignCategory();            
        }

        /// <summary>
        /// A command handler (delegate) for initialising communications and starting a download process.
        /// <para>
        /// Uses the <c cref="ServiceTool.Services.ServiceToolServices">ServiceTool Services</c> to initialise communications and download.
        ///</para>        
        /// </summary>
        /// <param name="cmd"> <see cref="ServiceTool.CommandManagement.Command"/> The Command Data and Control</param>           
        public void OnCommunicationDownload(Command cmd)
        {
            // The progress bar is reset and shown before the download starts.
            // DownloadProgressChanged updates it, and CommunicationComplete or a failed start
            // hides it.
            view.ProgressEditItem.EditValue = 0;
            view.ProgressEditItem.Caption = resource_manager.GetString("Str_Downloading");
            view.ProgressEditItem.Visibility = BarItemVisibility.Always;
            // A false return means communications could not be started; a warning is shown and the
            // progress bar hidden again.
            if (!services.StartPanelDownload())
            {
                dialog_factory = new WarningDialogFactory();
                var dialog = dialog_factory.GetDialogForm(resource_manager.GetString("Str_Cannot_Init_Comms"));
                dialog.ShowDialog(view.MainForm);
                dialog.Dispose();

                view.ProgressEditItem.Visibility = BarItemVisibility.Never; 
                return;
            }            
        }

        /// <summary>
        /// Raised when the panel's identity arrives during a download. If a node with that network
        /// id is already in the site, the user chooses between replacing it and cancelling.
        /// Otherwise the download resumes at once.
        /// </summary>
        private void IdentityReceived(object sender, IdentityReceivedEventArgs e)
        {            
            string message;
            NodeTO nodeto = new NodeTO();
            // The network id from the event is narrowed to ushort to match NodeTO.
            // NodeExistsInSite takes the object by ref and may fill it in.
            nodeto.NetworkId = (ushort)e.NetworkId;
            if (services.NodeExistsInSite(ref nodeto))
            {
                message = resource_manager.GetString("Str_Node_Exists");
                OpenNodeExistsDialog(message, nodeto);
            }
            else
            {
                services.ResumeDownload();
            }
        }

        /// <summary>
        /// Shows the OK/Cancel prompt on the UI thread. OK copies the points for the node, deletes
        /// the node and resumes the download. Cancel stops the download.
        /// </summary>
        private void OpenNodeExistsDialog(string text, NodeTO nodeto)
        {                        
            dialog_factory = new OkCancelDialogFactory();            
            var dialog = dialog_factory.GetDialogForm(text);            
            // On a worker thread, the method re-runs itself on the UI thread with the same text
            // and node through OpenDialogCallback.
            if (view.MainForm.InvokeRequired)
            {                
                OpenDialogCallback d = new OpenDialogCallback(OpenNodeExistsDialog);
                view.Invoke(d, new object[] { text, nodeto });          
            }
            else
            {                
                dialog.ShowDialog(view.MainForm);                
                if (dialog.Result == DialogResult.OK)
                {                    
                    // The points are copied before DeleteNode runs, so they are taken from the
                    // node while it still exists.
                    services.CopyPointsForNode(nodeto);
                    services.DeleteNode(nodeto);
                    services.ResumeDownload();
                }
                else
                {
                    services.CancelDownload();
                }
            }            
            dialog.Dispose();            
        }

        /// <summary>
        /// Moves the download percentage onto the status-bar progress item, marshalled to the UI
        /// thread when needed.
        /// </summary>
        private void DownloadProgressChanged(int percent)
        {            
            if (view.RibbonStatusBar.InvokeRequired)
            {
                view.Invoke(new MethodInvoker(delegate() { DownloadProgressChanged(percent); }));
            }
            else
            {
                view.ProgressEditItem.EditValue = percent;
            }
        }

        /// <summary>
        /// A command handler (delegate) for cancelling a download
        /// <para>
        /// Uses the <c cref="ServiceTool.Services.ServiceToolServices">ServiceTool Services</c> to cancel a download
        ///</para>        
        /// </summary>
        /// <param name="cmd"> <see cref="ServiceTool.CommandManagement.Command"/> The Command Data and Control</param>
        public void OnCommunicationCancelDownload(Command cmd)
        {            
            services.CancelDownload();
        }

        /// <summary>
        /// A command handler (delegate) for changing the COM port to use
        /// </summary>
        /// <param name="cmd"> <see cref="ServiceTool.CommandManagement.Command"/> The Command Data and Control</param>
        public void OnCommunicationComPortChange(Command cmd)
        {
            // The selected port's value is converted to a string and handed to the services.
            this.services.SetCurrentComPort(Convert.ToString(cmd.Value));
        }

        /// <summary>
        /// An update (delegate) for communications and downloads.
        /// <para>
        /// Determines if communications and downloads are currently underway.
        /// </para>        
        /// </summary>
        /// <param name="cmd"> <see cref="ServiceTool.CommandManagement.Command"/> The Command Data and Control</param>
        public void UpdateDownloadCommand(Command cmd)
        {            
            // Download is disabled while communicating and while the wait cursor shows a file or
            // simulate operation in progress.
            cmd.Enabled = !services.IsCommunicating && view.Cursor != Cursors.WaitCursor;
        }

        public void UpdateCancelDownloadCommand(Command cmd)
        {            
            // Cancel is offered only for a download, not while a simulation connection is running.
            cmd.Enabled = services.IsCommunicating && !services.SimulationRunning;
        }

        public void UpdateComPortCommand(Command cmd)
        {            
            cmd.Enabled = !services.IsCommunicating;
        }

        public void OnExpandAll(Command cmd)
        {
            viewMaintenancePresenter.ExpandAll();
        }

        public void OnCollapseAll(Command cmd)
        {
            viewMaintenancePresenter.CollapseAll();
        }

        public void OnDeleteNode(Command cmd)
        {
            // Does nothing unless a node was right-clicked. The node id comes from that item's
            // Tag.
            if (menu_node_item != null)
            {
                NodeTO nodeto = new NodeTO();
                nodeto.NodeId = Convert.ToInt32(menu_node_item.Tag);
                services.DeleteNode(nodeto);
            }
        }

        public void OnImportNCF(Command cmd)
        {            
            // Passing null makes OpenNCFFile ask for the file.
            OpenNCFFile(null);
        }

        public void OnSimulateActivate(Command cmd)
        {
            // Each simulate action shows the wait cursor while it runs, which also disables Save
            // and Download through their update delegates. The arrow cursor is restored
            // afterwards.
            view.Cursor = Cursors.WaitCursor;
            viewSimulationPresenter.SimulateActivate();
            view.Cursor = Cursors.Arrow;
        }

        public void OnSimulateFault(Command cmd)
        {
            view.Cursor = Cursors.WaitCursor;
            viewSimulationPresenter.SimulateFault();
            view.Cursor = Cursors.Arrow;
        }

        public void OnSimulateNormal(Command cmd)
        {
            view.Cursor = Cursors.WaitCursor;
            viewSimulationPresenter.SimulateNormal();
            view.Cursor = Cursors.Arrow;
        }

        public void OnSimulateDisable(Command cmd)
        {
            view.Cursor = Cursors.WaitCursor;
            viewSimulationPresenter.SimulateDisable();
            view.Cursor = Cursors.Arrow;
        }

        public void OnSimulateEnable(Command cmd)
        {
            view.Cursor = Cursors.WaitCursor;
            viewSimulationPresenter.SimulateEnable();
            view.Cursor = Cursors.Arrow;
        }

        public void OnSimulateClearAll(Command cmd)
        {
            view.Cursor = Cursors.WaitCursor;
            viewSimulationPresenter.SimulateClearAll();
            view.Cursor = Cursors.Arrow;
        }

        public void OnSimulateClearActive(Command cmd)
        {
            view.Cursor = Cursors.WaitCursor;
            viewSimulationPresenter.SimulateClearActive();
            view.Cursor = Cursors.Arrow;
        }

        public void OnSimulateClearFault(Command cmd)
        {
            view.Cursor = Cursors.WaitCursor;
            viewSimulationPresenter.SimulateClearFault();
            view.Cursor = Cursors.Arrow;
        }

        public void OnSimulateClearDisabled(Command cmd)
        {
            view.Cursor = Cursors.WaitCursor;
            viewSimulationPresenter.SimulateClearDisabled();
            view.Cursor = Cursors.Arrow;
        }

        public void OnConnectSimulation(Command cmd)
        {
            // Connecting goes through the simulation presenter, but disconnecting is asked of the
            // services directly.
            viewSimulationPresenter.ConnectSimulation();
        }

        public void OnDisconnectSimulation(Command cmd)
        {
            services.DisconnectSimulation();
        }

        public void UpdateExpandAllCommand(Command cmd)
        {
            cmd.Enabled = !services.IsEmpty;
        }

        public void UpdateCollapseAllCommand(Command cmd)
        {
            // Collapse All is also disabled while auto-expand is on.
            cmd.Enabled = !services.IsEmpty && !viewMaintenancePresenter.AutoExpand;
        }

        public void UpdateDeleteNodeCommand(Command cmd)
        {
        }


        public void UpdateImportNCFButtonCommand(Command cmd)
        {
            // Import needs a simulation presenter, no running simulation, no communication and no
            // import already in progress.
            if (viewSimulationPresenter != null)
            {
                cmd.Enabled = !services.SimulationRunning && !services.IsCommunicating && !services.ImportingNCFFile;
            }
            else
            {
                cmd.Enabled = false;
            }
        }
        public void UpdateConnectSimulationCommand(Command cmd)
        {
            // Connect needs a loaded NCF file and no simulation or communication already running.
            cmd.Enabled = !services.SimulationRunning && services.NCFFileLoaded && !services.IsCommunicating;
            
        }
        public void UpdateDisconnectSimulationCommand(Command cmd)
        {
            cmd.Enabled = services.SimulationRunning;
        }
        public void UpdateSimulateButtonCommand(Command cmd)
        {
            if (viewSimulationPresenter != null)
            {
                // The simulation presenter decides whether the state buttons are usable.
                cmd.Enabled = viewSimulationPresenter.AllowSimulationButtonEnabled;
            }
            else
            {
                cmd.Enabled = false;
            }
        }
        public void UpdateSimulateClearButtonCommand(Command cmd)
        {   
            if (viewSimulationPresenter != null)
            {
                // The clear menu is enabled only while communicating with an NCF file loaded.
                cmd.Enabled = services.IsCommunicating && services.NCFFileLoaded;
            }
            else
            {
                cmd.Enabled = false;
            }
        }

        #endregion


        /// <summary>
        /// Runs when a download or communication ends, marshalled to the UI thread when needed. It
        /// hides the progress bar, and then either explains a failure the user did not cause or
        /// finishes a successful download.
        /// </summary>
        public void CommunicationComplete()
        {
            string message = "";
            if (view.MainForm.InvokeRequired)
            {
                view.Invoke(new MethodInvoker(delegate() { CommunicationComplete(); }));
            }
            else
            {            
                view.ProgressEditItem.Visibility = BarItemVisibility.Never;
                if (!services.CommunicationCompletedOk)
                {
                    if (!services.CommunicationUserCancelled())
                    {
                        // The first matching cause picks the message, checked in order: comms
                        // failure, lost connection, unrecognised message, then incompatible
                        // product.
                        if (services.CommunicationFailed())
                        {
                            message = resource_manager.GetString("Str_Download_Failed_Comms");
                        }
                        else if (services.CommunicationLost())
                        {
                            message = resource_manager.GetString("Str_Communication_Lost");
                        }
                        else if (services.CommunicationMessageNotRecognised())
                        {
                            message = resource_manager.GetString("Str_Download_Failed_Product");
                        }
                        else if (services.CommunicationIncompatibleProduct())
                        {
                            message = resource_manager.GetString("Str_Download_Failed_Incompatible");
                        }                  
                        dialog_factory = new WarningDialogFactory();
                        var dialog = dialog_factory.GetDialogForm(message);
                
                        dialog.ShowDialog(view.MainForm);
                        dialog.Dispose();
                    }
                }
                else if(!services.CommunicationUserCancelled())
                {
                    // After a successful, uncancelled download, existing categories are applied to
                    // the new points and the grid headers are shown.
                    services.ApplyExistingCategoriesToNewPoints();
                    viewMaintenancePresenter.ShowColumnHeaders(true);
                }
            }
        }
       
        #region Service Commands and Events        

        /// <summary>
        /// Starts a new untitled document. Unsaved changes prompt first, and a Cancel from the
        /// prompt or the save dialog aborts.
        /// </summary>
        public void New()
        {
            // Starts as No, so a clean document goes straight to CreateNewFile.
            DialogResult result = DialogResult.No;

            if (services.IsDirty)
            {
                result = view.ShowYesNoDialog(resource_manager.GetString("Str_App_Name"), resource_manager.GetString("Str_Save_Existing"));
                if (result == DialogResult.Yes)
                {
                    result = SaveToFile(false);                    
                }
            }
            if (result != DialogResult.Cancel)
            {
                CreateNewFile();
            }
        }
     
        /// <summary>
        /// Opens a .sif file, asking first to save unsaved changes. A null filename shows the open
        /// dialog; any other value is opened as given. Loading is asynchronous and ends in
        /// FileLoadComplete.
        /// </summary>
        public void Open(string filename)
        {
            DialogResult result = DialogResult.No;

            if (services.IsDirty)
            {
                result = view.ShowYesNoDialog(resource_manager.GetString("Str_App_Name"), resource_manager.GetString("Str_Save_Existing"));
                if (result == DialogResult.Yes)
                {
                    result = SaveToFile(false);                    
                }
            }
            if (result != DialogResult.Cancel)
            {
                // Reset to OK so that a caller-supplied filename skips the dialog and still passes
                // the check below.
                result = DialogResult.OK;
                if (filename == null)
                {

                    view.OpenFileDialog.Filter = "Service Tool File (*.sif) | *.sif";
                    result = view.ShowFileOpenDialog(out filename);
                }
                if (result == DialogResult.OK)
                {
                    view.ProgressEditItem.Caption = resource_manager.GetString("Str_Loading");
                    view.ProgressEditItem.Visibility = BarItemVisibility.Always;
                    // Subscribed for this load only. FileLoadComplete unsubscribes both handlers,
                    // so repeated opens do not stack them.
                    services.OnFileProgressChanged += FileLoadProgressChanged;
                    services.OnFileLoadComplete += FileLoadComplete;
                    // The wait cursor stays until FileLoadComplete restores it, which keeps Save
                    // and Download disabled during the load.
                    view.Cursor = Cursors.WaitCursor;
                    services.OpenFile(filename);
                }
            }
        }

        /// <summary>
        /// Imports an NCF configuration into the simulation view. Unlike Open, it does not check
        /// for unsaved changes, and it shows a file dialog only when fileName is null.
        /// </summary>
        private void OpenNCFFile(string fileName)
        {
            DialogResult result = DialogResult.OK;

            if (fileName == null)
            {
                view.OpenFileDialog.Filter = "Config File(*.ncf) | *.ncf";
                result = view.ShowFileOpenDialog(out fileName);
            }
            if (result == DialogResult.OK)
            {                
                view.ProgressEditItem.Caption = resource_manager.GetString("Str_Loading");
                view.ProgressEditItem.Visibility = BarItemVisibility.Always;
                // The progress handler is shared with file loading, but completion goes to
                // FileImportComplete, which removes both subscriptions.
                services.OnFileProgressChanged += FileLoadProgressChanged;
                services.OnFileLoadComplete += FileImportComplete;
                // The simulation view is cleared of its file name and headers while the import
                // runs.
                viewSimulationPresenter.FileName = "";
                viewSimulationPresenter.ShowColumnHeaders(false);
                view.Cursor = Cursors.WaitCursor;
                // Paired with EndUpdate in FileImportComplete, which runs whatever the outcome.
                viewSimulationPresenter.BeginUpdate();
                services.OpenNCFFile(fileName);
            }
        }       

        /// <summary>
        /// Progress callback shared by load, import and save. It is marshalled to the UI thread and
        /// sets the status-bar percentage.
        /// </summary>
        private void FileLoadProgressChanged(int percent)
        {   
            if (view.RibbonStatusBar.InvokeRequired)
            {
                view.Invoke(new MethodInvoker(delegate() { FileLoadProgressChanged(percent); }));
            }
            else
            {
                view.ProgressEditItem.EditValue = percent;
            }
        }

        /// <summary>
        /// Finishes a .sif load on the UI thread. It hides the progress bar, detaches the load
        /// handlers, then either reports an invalid file and starts a new document, or shows the
        /// file name, reapplies the selected filter and refreshes the MRU list.
        /// </summary>
        private void FileLoadComplete(object sender, FileCompleteEventArgs e)
        {
            if (view.RibbonStatusBar.InvokeRequired)
            {
                view.Invoke(new MethodInvoker(delegate() { FileLoadComplete(sender, e); }));
                // The marshalled call does the work, so the worker-thread call returns here.
                return;
            }
            view.ProgressEditItem.Visibility = BarItemVisibility.Never;
            view.ProgressEditItem.EditValue = 0;            
            services.OnFileProgressChanged -= FileLoadProgressChanged;
            services.OnFileLoadComplete -= FileLoadComplete;            
            if (!e.Ok)
            {
                view.ShowErrorDialog(resource_manager.GetString("Str_App_Name"), resource_manager.GetString("Str_Invalid_File"));
                // New may itself prompt to save if the services still report unsaved changes.
                New();
            }
            else
            {
                // Only the file name without its extension is shown; for example, site1.sif shows
                // as site1.
                view.DocumentCaption = Path.GetFileNameWithoutExtension(e.Filename);
                // Passing false re-applies the selected filter to the new data without toggling it
                // off. With no filter selected, the grids are cleared of any query.
                SetFilter(selected_filter_item, false);
                UpdateMrufList();                
            }
            // Headers are shown and the cursor restored on both the success and the failure path.
            viewMaintenancePresenter.ShowColumnHeaders(true);        
            view.Cursor = Cursors.Arrow;            
        }

        /// <summary>
        /// Finishes an NCF import on the UI thread. The progress bar and subscriptions are cleared,
        /// EndUpdate closes the BeginUpdate from OpenNCFFile, and the NCF MRU list is refreshed
        /// before the result is shown.
        /// </summary>
        private void FileImportComplete(object sender, FileCompleteEventArgs e)
        {
            if (view.RibbonStatusBar.InvokeRequired)
            {
                view.Invoke(new MethodInvoker(delegate() { FileImportComplete(sender, e); }));
            }
            else
            {            
                view.ProgressEditItem.Visibility = BarItemVisibility.Never;
                view.ProgressEditItem.EditValue = 0;
                services.OnFileProgressChanged -= FileLoadProgressChanged;
                services.OnFileLoadComplete -= FileImportComplete;
                view.Cursor = Cursors.Arrow;
                viewSimulationPresenter.EndUpdate();
                UpdateNCFMrufList();
                // A failed import shows the file name in the error and leaves the simulation view
                // without a file name or headers.
                if (!e.Ok)
                {
                    view.ShowErrorDialog(resource_manager.GetString("Str_App_Name"), resource_manager.GetString("Str_Invalid_NCF_File") + ":\n\n" + e.Filename);                    
                    viewSimulationPresenter.FileName = "";
                    viewSimulationPresenter.ShowColumnHeaders(false);
                }
                else
                {
                    viewSimulationPresenter.FileName = e.Filename;                    
                    viewSimulationPresenter.ShowColumnHeaders(true);
                }
            }
        }

        /// <summary>
        /// Finishes a save. It hides and resets progress, removes the save subscriptions, refreshes
        /// the MRU list and shows the saved file's name without its extension as the caption.
        /// </summary>
        private void FileSaveComplete(object sender, FileCompleteEventArgs e)
        {
            view.ProgressEditItem.Visibility = BarItemVisibility.Never;
            view.ProgressEditItem.EditValue = 0;
            services.OnFileProgressChanged -= FileLoadProgressChanged;
            services.OnFileSaveComplete -= FileSaveComplete;
            UpdateMrufList();
            view.DocumentCaption = Path.GetFileNameWithoutExtension(e.Filename);
            view.Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// Save does nothing unless there are unsaved changes.
        /// </summary>
        public void Save()
        {
            if (services.IsDirty)
            {
                SaveToFile(false);                
            }
        }

        /// <summary>
        /// Save As always shows the save dialog, through save_as set to true.
        /// </summary>
        public void SaveAs()
        {
            SaveToFile(true);
        }

        /// <summary>
        /// Prompts to save when there are unsaved changes or the document has never been saved. The
        /// services exit unless the prompt or save dialog was cancelled.
        /// </summary>
        public void Exit()
        {
            DialogResult result = DialogResult.No;

            if (services.IsDirty || services.HasBeenSaved == false)
            {
                result = view.ShowYesNoDialog(resource_manager.GetString("Str_App_Name"), resource_manager.GetString("Str_Save_Existing"));
                if (result == DialogResult.Yes)
                {
                    result = SaveToFile(false);                    
                }
            }
            if (result != DialogResult.Cancel)
            {
                services.Exit();
            }
        }

        /// <summary>
        /// Resets the services to an empty document and hides the maintenance headers. The caption
        /// counter is bumped, so the second untitled document's caption ends in 2.
        /// </summary>
        private void CreateNewFile()
        {            
            services.CreateNew();
            viewMaintenancePresenter.ShowColumnHeaders(false);
            new_file_count++;
            view.DocumentCaption = new_file_title + Convert.ToString(new_file_count);            
        }

        /// <summary>
        /// Returns Cancel only when the user dismisses the save dialog, and OK or the dialog's
        /// result otherwise. Completion of the save itself is reported through FileSaveComplete.
        /// </summary>
        private DialogResult SaveToFile(bool save_as)
        {
            DialogResult result = DialogResult.OK;
            view.SaveFileDialog.Filter = "Service Tool File (*.sif) | *.sif";
            // The current file name pre-fills the save dialog, which may change it through ref.
            string filename = services.GetFileName();

            // The dialog appears for a document never saved before or for Save As. Otherwise the
            // existing file name is reused.
            if (!services.HasBeenSaved | save_as)
            {
                result = view.ShowFileSaveDialog(ref filename);
            }
            else
            {
                filename = services.GetFileName();
            }
            if (result != DialogResult.Cancel)
            {
                view.ProgressEditItem.Caption = resource_manager.GetString("Str_Saving");
                view.ProgressEditItem.EditValue = 0;               
                view.ProgressEditItem.Visibility = BarItemVisibility.Always;   
                // Subscribed for this save only. FileSaveComplete removes both subscriptions and
                // restores the cursor.
                services.OnFileProgressChanged += FileLoadProgressChanged;
                services.OnFileSaveComplete += FileSaveComplete;
                view.Cursor = Cursors.WaitCursor;
                services.SaveToFile(filename);
            }            
            return result;
        }        

        #endregion       

        /// <summary>
        /// Refreshes the maintenance point, history and log entries in that order, then shows the
        /// column headers.
        /// </summary>
        private void UpdateViewSite(string condition)
        {            
            UpdateMainViewPoints(condition);                                    
            UpdateHistoryEntries(condition);
            UpdateLogEntries(condition);
            viewMaintenancePresenter.ShowColumnHeaders(true);
        }

        private void UpdateMainViewPoints(string condition)
        {                                              
            this.viewMaintenancePresenter.UpdatePointEntries();
        }            

        private void UpdateLogEntries(string condition)
        {  
            viewMaintenancePresenter.UpdateLogEntries();
        }

        private void UpdateHistoryEntries(string condition)
        {   
            viewMaintenancePresenter.UpdateHistoryEntries();
        }        

        /// <summary>
        /// The category gallery is rebuilt from the services just before it drops down.
        /// </summary>
        private void CategoriesGalleryDropDownBeforePopup(object sender, CancelEventArgs e)
        {
            GetCategoryData();
        }
        /// <summary>
        /// Mirrors the ribbon filter gallery into the drop-down gallery.
        /// </summary>
        private void FiltersGalleryDropDownBeforePopup(object sender, CancelEventArgs e)
        {            
            GetFilterData();
        }

        /// <summary>
        /// Keeps the ribbon filter gallery in step with filter changes reported by the services.
        /// Actions other than insert, delete and update are ignored.
        /// </summary>
        private void FilterChanged(FilterActions action, FilterTO filterto)
        {
            switch (action)
            {
                case FilterActions.INSERT: AddFilterToGallery(filterto);
                    break;
                case FilterActions.DELETE: RemoveFilterFromGallery(filterto);
                    break;
                case FilterActions.UPDATE: UpdateFilterInGallery(filterto);
                    break;
            }
        }

        /// <summary>
        /// Every filter goes into the first gallery group. Tag holds the filter id as an int, which
        /// SetFilter later unboxes with a direct (int) cast.
        /// </summary>
        private void AddFilterToGallery(FilterTO filterto)
        {
            GalleryItem gallery_item = new GalleryItem();
            gallery_item.Caption = filterto.Title; ;
            gallery_item.Hint = filterto.Description;
            gallery_item.Tag = filterto.FilterId;
            gallery_item.Image = Properties.Resources.Filter_2;            
            view.FiltersGallery.Gallery.Groups[0].Items.Add(gallery_item);
        }

        /// <summary>
        /// Finds the gallery item by filter id and removes it. When it is the selected filter,
        /// SetFilter is called as a click on that same item first; if the item is checked, this
        /// clears the grid filter before the item goes.
        /// </summary>
        private void RemoveFilterFromGallery(FilterTO filterto)
        {
            foreach (GalleryItem gallery_item in view.FiltersGallery.Gallery.Groups[0].Items)
            {
                if (Convert.ToInt32(gallery_item.Tag) == filterto.FilterId)
                {
                    if (gallery_item == selected_filter_item)
                    {
                        SetFilter(gallery_item, true);
                    }
                    view.FiltersGallery.Gallery.Groups[0].Items.Remove(gallery_item);
                    // Stops at the first match, leaving the loop right after the collection has
                    // been changed.
                    break;
                }
            }
        }

        /// <summary>
        /// Refreshes the caption and hint of the matching item. If it is the selected filter, its
        /// query is fetched and applied again without toggling it off.
        /// </summary>
        private void UpdateFilterInGallery(FilterTO filterto)
        {
            foreach (GalleryItem gallery_item in view.FiltersGallery.Gallery.Groups[0].Items)
            {
                if (Convert.ToInt32(gallery_item.Tag) == filterto.FilterId)
                {
                    gallery_item.Caption = filterto.Title;
                    gallery_item.Hint = filterto.Description;
                    gallery_item.Tag = filterto.FilterId;                    
                    if (gallery_item == selected_filter_item)
                    {
                        SetFilter(gallery_item, false);
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Clears the drop-down's first group and fills it with the items of the ribbon gallery's
        /// first group.
        /// </summary>
        private void GetFilterData()
        {
            List<FilterTO> data = new List<FilterTO>();
            view.FiltersGalleryDropDown.Gallery.Groups[0].Items.Clear();
            foreach (GalleryItem gallery_item in view.FiltersGallery.Gallery.Groups[0].Items)
            {
                view.FiltersGalleryDropDown.Gallery.Groups[0].Items.Add(gallery_item);
            }
        }


        /// <summary>
        /// Both gallery clicks count as user clicks, so clicking the applied filter again removes
        /// it.
        /// </summary>
        private void FiltersGalleryDropDownGalleryItemClick(object sender, GalleryItemClickEventArgs e)
        {
            SetFilter(e.Item, true);            
        }

        private void FiltersGalleryItemClick(object sender, GalleryItemClickEventArgs e)
        {
            SetFilter(e.Item, true);
        }      

        /// <summary>
        /// Applies, switches or clears the grid filter. For example, clicking A with nothing
        /// selected checks A and applies its query; clicking A again unchecks it and applies an
        /// empty query; clicking B while A is applied unchecks A and applies B. A non-click call
        /// with the selected item re-applies its query.
        /// </summary>
        private void SetFilter(GalleryItem gallery_item, bool is_click)
        {
            FilterTO filterto = new FilterTO();
            // The toggle-off applies only to a user click on the selected item while it is
            // checked.
            if (is_click && selected_filter_item == gallery_item)
            {
                if (selected_filter_item.Checked)
                {
                    selected_filter_item.Checked = false;
                    selected_filter_item = null;
                    this.viewMaintenancePresenter.ApplyFilterQueryToGrids("");
                    return;
                }
            }            
            if (gallery_item != null)
            {
                if (selected_filter_item != null)
                {
                    selected_filter_item.Checked = false;
                }
                selected_filter_item = gallery_item;
                selected_filter_item.Checked = true;

                // Both galleries scroll to the newly selected item.
                view.FiltersGalleryDropDown.Gallery.MakeVisible(selected_filter_item);
                view.FiltersGallery.MakeVisible(selected_filter_item);

                // Only the id is taken from the gallery item. The query itself is read fresh from
                // the services each time, so an edited filter applies its current query.
                filterto.FilterId = (int)selected_filter_item.Tag;
                filterto = services.GetFilter(filterto);
                viewMaintenancePresenter.ApplyFilterQueryToGrids(filterto.Query);
            }
            else
            {
                // A null item clears the grid filter but leaves selected_filter_item unchanged.
                viewMaintenancePresenter.ApplyFilterQueryToGrids("");
            }
        }        
    }
}
