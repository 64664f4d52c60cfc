/*
 * Runs the filter management dialog, which lists the filters from the services in a read-only grid
 * grouped by file and binds the OK, Add, Delete, Edit, Import, Export and SelectAll commands to
 * the view's buttons and menu items. Set the Services property before calling Initialise, because
 * Initialise subscribes to services.OnFilterChange and loads the grid from services.GetFilters.
 * The list from GetFilters becomes the grid's DataSource, and FilterChanged later edits that same
 * list in place when the services report an insert, delete or update. Add, Edit and Delete do not
 * touch the grid; they work through dialogs or service calls. Import subscribes to OnTitleExists
 * only for the duration of the import, so title clashes raise a dialog only during that call.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Resources;


using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.Utils;

using ServiceTool.CommandManagement;
using ServiceTool.Controls;
using ServiceTool.Services;
using ServiceTool.TransferObjects;

namespace ServiceTool.FormFactory
{
    public class ViewManageFilterFilesPresenter
    {
        /// <summary>
        /// Supplies the grid, the buttons, the menu items and the file dialogs; the presenter never
        /// creates controls of its own.
        /// </summary>
        private readonly IViewManageFilterFiles view;
        private CommandManager				command_manager;
		private IServiceToolServices		services;
        /// <summary>
        /// AddNewFilter and EditRow use this factory, while FilterTitleExists uses
        /// dialog_form_factory below.
        /// </summary>
        private DialogFormFactory           dialog_factory;
        private ResourceManager resourceManager;
        private DialogFormFactory dialog_form_factory;

        /// <summary>
        /// Write-only; it must be assigned before Initialise, and before any command or event
        /// handler runs.
        /// </summary>
        public IServiceToolServices Services
        {
            set { this.services = value; }
        }

        public ViewManageFilterFilesPresenter(IViewManageFilterFiles view)
        {
			this.view = view;
        }

        /// <summary>
        /// Runs only while OnImport is subscribed to OnTitleExists; it shows a modal TitleExists
        /// dialog for the clashing object and disposes it once the dialog closes.
        /// </summary>
        private void FilterTitleExists(object sender, TitleExistsEventArgs e)
        {
            dialog_form_factory = new TitleExistsFactory();
            DialogForm dialog = dialog_form_factory.GetDialogForm(services, e.Object);
            dialog.ShowDialog();
            dialog.Dispose();


        }
		
        /// <summary>
        /// Drops the references to the command manager, the services and the dialog factory.
        /// </summary>
        public void Dispose()
		{
			this.command_manager				= null;
			this.services						= null;
			this.dialog_factory					= null;
		}

        /// <summary>
        /// The order matters: the resource manager must exist before the title and the column
        /// captions are read; the grid columns must exist before data is bound; and ExpandAllGroups
        /// runs last, because the Filename groups exist only once rows are loaded.
        /// </summary>
        public void Initialise()
        {
            resourceManager = new ResourceManager("ServiceTool.FormFactory.Resources.FormFactoryPresenter", typeof(ViewManageFilterFilesPresenter).Assembly);

            view.Title = resourceManager.GetString("Str_Manage_Filters");
            InitialiseCommandManager();

            // From here on, filter changes made through the services are mirrored into the bound
            // list by FilterChanged.
            services.OnFilterChange += new FilterChangeEventHandler(FilterChanged);
            
            InitailiseGridView();
            GetFilterData();
            view.GridView.ExpandAllGroups();
        }

        /// <summary>
        /// Each command pairs an execute handler with an optional update handler that sets Enabled;
        /// Import and SelectAll are registered without one.
        /// </summary>
        private void InitialiseCommandManager()
        {
            command_manager = new CommandManager();
            command_manager.Commands.Add(new Command("OK", new Command.ExecuteHandler(OnOK), new Command.UpdateHandler(UpdateOKCommand)));
            command_manager.Commands.Add(new Command("Add", new Command.ExecuteHandler(OnAdd), new Command.UpdateHandler(UpdateAddCommand)));
            command_manager.Commands.Add(new Command("Delete", new Command.ExecuteHandler(OnDelete), new Command.UpdateHandler(UpdateDeleteCommand)));
            command_manager.Commands.Add(new Command("Edit", new Command.ExecuteHandler(OnEdit), new Command.UpdateHandler(UpdateEditCommand)));
            command_manager.Commands.Add(new Command("Import", new Command.ExecuteHandler(OnImport)));
            command_manager.Commands.Add(new Command("Export", new Command.ExecuteHandler(OnExport), new Command.UpdateHandler(UpdateExportCommand)));
            command_manager.Commands.Add(new Command("SelectAll", new Command.ExecuteHandler(OnSelectAll)));

            // Binds each command to its controls, so Delete and Edit share one handler between a
            // button and a context menu item.
            command_manager.Commands["OK"].CommandInstances.Add(new object[] { view.OKButton });
            command_manager.Commands["Add"].CommandInstances.Add(new object[] { view.AddButton});
            command_manager.Commands["Delete"].CommandInstances.Add(new object[] { view.DeleteButton, view.DeleteMenuItem });
            command_manager.Commands["Edit"].CommandInstances.Add(new object[] { view.EditButton, view.EditMenuItem });
            command_manager.Commands["Import"].CommandInstances.Add(new object[] { view.ImportButton });
            command_manager.Commands["Export"].CommandInstances.Add(new object[] { view.ExportButton });
            command_manager.Commands["SelectAll"].CommandInstances.Add(new object[] { view.SelectAllMenuItem });
        }


        private void InitailiseGridView()
        {
            // Configures the grid as read-only and multi-select, with no group panel, filter
            // panel, indicator or column moving.
            GridView grid_view = view.GridView;
            grid_view.OptionsView.ShowGroupPanel = false;
            grid_view.OptionsBehavior.AutoPopulateColumns = false;
            grid_view.OptionsCustomization.AllowFilter = false;
            grid_view.OptionsSelection.UseIndicatorForSelection = false;
            grid_view.OptionsView.ShowIndicator = false;
            grid_view.OptionsCustomization.AllowColumnMoving = false;
            grid_view.OptionsSelection.EnableAppearanceFocusedCell = false;
            grid_view.OptionsSelection.MultiSelect = true;
            grid_view.OptionsSelection.MultiSelectMode = GridMultiSelectMode.RowSelect;
            grid_view.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
            // Alpha 60 out of 255 makes the selection colour a translucent blue tint over the row
            // rather than a solid fill.
            grid_view.Appearance.SelectedRow.BackColor = Color.FromArgb(60, 76, 116, 169);
            grid_view.Appearance.FocusedRow.BackColor = Color.FromArgb(60, 76, 116, 169);
            grid_view.Appearance.SelectedRow.Options.UseBackColor = true;
            grid_view.Appearance.FocusedRow.Options.UseBackColor = true;

            grid_view.SelectionChanged += new DevExpress.Data.SelectionChangedEventHandler(GridViewSelectionChanged);
            grid_view.DoubleClick += new EventHandler(GridViewDoubleClick);
            AddColumnsToView(grid_view); 
       
            // Works with the word-wrapping memo editor on Description, so rows grow to fit
            // multi-line text.
            grid_view.OptionsView.RowAutoHeight = true;
            grid_view.OptionsNavigation.UseTabKey = false;
            // Grouping by Filename turns each file into a group row; UpdateDeleteCommand and
            // OnEdit have to cope with those group rows being selected.
            grid_view.Columns["Filename"].GroupIndex = 0;
                        
        }


        /// <summary>
        /// Adds five columns bound by FieldName to FilterTO properties; since AutoPopulateColumns
        /// is off, only these columns exist, and FilterId and Groups stay hidden.
        /// </summary>
        private void AddColumnsToView(GridView grid_view)
        {
            int iColumn = 0;

            GridColumn col = new GridColumn();
            col.Name = "FilterId";
            col.FieldName = "FilterId";
            col.Caption = "FilterId";
            col.VisibleIndex = iColumn++;
            col.OptionsColumn.AllowEdit = false;
            col.Visible = false;
            col.AppearanceCell.Options.HighPriority = true;
            col.AppearanceCell.Options.UseTextOptions = true;
            col.AppearanceCell.TextOptions.HAlignment = HorzAlignment.Near;
            col.AppearanceHeader.Options.UseTextOptions = true;
            col.AppearanceHeader.TextOptions.HAlignment = HorzAlignment.Center;
            grid_view.Columns.Add(col);

            col = new GridColumn();
            col.Name = "Filename";
            col.FieldName = "Filename";
            // Visible captions come from the resources, while the hidden FilterId and Groups
            // columns keep literal captions.
            col.Caption = resourceManager.GetString("Str_File");
            col.VisibleIndex = iColumn++;
            col.OptionsColumn.AllowEdit = false;
            col.Visible = true;
            col.AppearanceCell.Options.HighPriority = true;
            col.AppearanceCell.Options.UseTextOptions = true;
            col.AppearanceCell.TextOptions.HAlignment = HorzAlignment.Near;
            col.AppearanceHeader.Options.UseTextOptions = true;
            col.AppearanceHeader.TextOptions.HAlignment = HorzAlignment.Center;  
            grid_view.Columns.Add(col);

            col = new GridColumn();
            col.Name = "Title";
            col.FieldName = "Title";
            col.Caption = resourceManager.GetString("Str_Title");
            col.VisibleIndex = iColumn++;
            col.OptionsColumn.AllowEdit = false;
            col.Visible = true;
            col.AppearanceCell.Options.HighPriority = true;
            col.AppearanceCell.Options.UseTextOptions = true;
            col.AppearanceCell.TextOptions.HAlignment = HorzAlignment.Near;
            col.AppearanceHeader.Options.UseTextOptions = true;
            col.AppearanceHeader.TextOptions.HAlignment = HorzAlignment.Center;            
            grid_view.Columns.Add(col);

            col = new GridColumn();
            col.Name = "Description";
            col.FieldName = "Description";
            col.Caption = resourceManager.GetString("Str_Description");
            col.VisibleIndex = iColumn++;
            col.OptionsColumn.AllowEdit = false;
            col.Visible = true;
            col.AppearanceCell.Options.HighPriority = true;
            col.AppearanceCell.Options.UseTextOptions = true;
            col.AppearanceCell.TextOptions.HAlignment = HorzAlignment.Near;
            col.AppearanceHeader.Options.UseTextOptions = true;
            col.AppearanceHeader.TextOptions.HAlignment = HorzAlignment.Center;            
            // The memo editor must be registered in the grid's RepositoryItems before it is
            // assigned as ColumnEdit; it wraps long descriptions and stays read-only.
            DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit memo_text_box = new DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit();
            view.DataGrid.RepositoryItems.Add(memo_text_box);
            memo_text_box.WordWrap = true;
            memo_text_box.ReadOnly = true;
            col.ColumnEdit = memo_text_box;
            grid_view.Columns.Add(col);

            col = new GridColumn();
            col.Name = "Groups";
            col.FieldName = "Groups";
            col.Caption = "Groups";
            col.VisibleIndex = iColumn++;
            col.OptionsColumn.AllowEdit = false;
            col.Visible = false;
            grid_view.Columns.Add(col);
        }

        private void GridViewDoubleClick(object sender, EventArgs e)
        {
            // Cursor.Position is in screen coordinates, so it is converted to grid client
            // coordinates before the hit test.
            Point eventPoint = view.DataGrid.PointToClient(Cursor.Position);
            GridHitInfo info = view.GridView.CalcHitInfo(eventPoint);           
            // Only a hit on a data cell opens the editor; double-clicking a header, a group row or
            // empty space does nothing.
            if (info.HitTest == DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitTest.RowCell)
            {
                int rowHandle = info.RowHandle;
                // The cast holds because the DataSource is the List<FilterTO> set by
                // GetFilterData.
                FilterTO filterto = (FilterTO)view.GridView.GetRow(rowHandle);
                EditRow(filterto.FilterId);
            }



        }
        
        private void GridViewSelectionChanged(object sender, DevExpress.Data.SelectionChangedEventArgs e)
        {

        }


        /// <summary>
        /// Relies on the DataSource still being the list from GetFilterData and changes it in
        /// place, then calls RefreshDataSource so the grid redraws.
        /// </summary>
        private void FilterChanged(FilterActions action, FilterTO filterto)
        {
            List<FilterTO> filter_list = (List<FilterTO>)view.DataGrid.DataSource;
 
            switch (action)
            {
                case FilterActions.INSERT:
                    // New filters are appended at the end; they are still grouped under their
                    // Filename.
                    filter_list.Add(filterto);
                    view.DataGrid.RefreshDataSource();
                    break;

                case FilterActions.DELETE:
                    // Remove uses FilterTO's Equals and drops only the first match; if nothing
                    // matches, the list is unchanged but the grid is still refreshed.
                    filter_list.Remove(filterto);
                    view.DataGrid.RefreshDataSource();
                    break;

                case FilterActions.UPDATE:
                    // Updates are matched by FilterId rather than by reference, and only Title and
                    // Description are copied, so Filename and Groups keep their old values.
                    FilterTO filterto_to_find = filter_list.Find(temp =>
                        {
                            return temp.FilterId == filterto.FilterId;
                        }
                    );
                    if (filterto_to_find != null)
                    {
                        filterto_to_find.Title = filterto.Title;
                        filterto_to_find.Description = filterto.Description;
                    }
                    view.DataGrid.RefreshDataSource();
                    break;
            }

            // Runs after every action, including values that match no case.
            SortGrid();
        }


        #region Command Updates
        /// <summary>
        /// This method calls the update event for the OK Command 
        /// </summary>
        /// <param name="cmd">The assocaited command object.</param>
        public void UpdateOKCommand(Command cmd)
        {
        }

        /// <summary>
        /// This method calls the update event for the Add Command 
        /// </summary>
        /// <param name="cmd">The associated command object.</param>
        public void UpdateAddCommand(Command cmd)
        {
        }

        /// <summary>
        /// This method calls the update event for the Delete Command 
        /// </summary>
        /// <param name="cmd">The associated command object.</param>
        public void UpdateDeleteCommand(Command cmd)
        {
            // Enabled only when every selected row is a filter in the default file: selecting two
            // filters where one comes from another file disables Delete, and any selected group
            // row disables it too.
            bool enable = true; // Initially we enable command
            if (view.GridView.SelectedRowsCount > 0)
            {
                foreach (int foundRow in view.GridView.GetSelectedRows())
                {
                    FilterTO tempTO = (FilterTO)(view.GridView.GetRow(foundRow));
                    // If this filter is not in the default file disable command
                    if ((view.GridView.IsGroupRow(foundRow)) || !services.IsInDefaultFilterFile(tempTO))
                    {
                        enable = false;
                        break;
                    }
                }

                cmd.Enabled = enable;
            }
            else
            {
                cmd.Enabled = false;
            }
            
        }
        /// <summary>
        /// This method calls the update event for the Edit Command 
        /// </summary>
        /// <param name="cmd">The associated command object.</param>
        public void UpdateEditCommand(Command cmd)
        {
            // Enabled only when exactly one row is selected: 0 or 2 selected rows disable Edit.
            // That single row may be a group row, which OnEdit checks for.
            if (view.GridView.SelectedRowsCount > 1 || view.GridView.SelectedRowsCount == 0)
            {
                cmd.Enabled = false;
            }
            else
            {
                cmd.Enabled = true;
            }
        }


        /// <summary>
        /// This method calls the update event for the Export Command 
        /// </summary>
        /// <param name="cmd">The associated command object.</param>
        public void UpdateExportCommand(Command cmd)
        {
            // Export depends only on the default file holding filters, not on the grid selection.
            cmd.Enabled = services.FiltersExistInDefaultFile();
        }

        #endregion

        #region Command Handlers

        /// <summary>
        /// This method handlers the OK command.
        /// </summary>
        /// <param name="cmd">The command that has caused this method to be called.</param>
        public void OnOK(Command cmd)
        {
            view.Close();
        }
        /// <summary>
        /// This method handlers the Add command.
        /// </summary>
        /// <param name="cmd">The command that has caused this method to be called.</param>
        public void OnAdd(Command cmd)
        {
            AddNewFilter();
        }
        /// <summary>
        /// This method handlers the Delete command.
        /// </summary>
        /// <param name="cmd">The command that has caused this method to be called.</param>
        public void OnDelete(Command cmd)
        {
            // Every selected row is resolved to its FilterTO before any delete runs. If a delete
            // raises FilterChange, FilterChanged edits the bound list and refreshes the grid,
            // which would shift the row handles still waiting to be read.
            List<FilterTO> filterlist = new List<FilterTO>();
            int[] selected_rows = view.GridView.GetSelectedRows();
            foreach (int rownum in selected_rows)
            {
                FilterTO filterto = (FilterTO)view.GridView.GetRow(rownum);
                filterlist.Add(filterto);
            }

            foreach (FilterTO filterto in filterlist)
            {
                this.services.DeleteFilter(filterto);
            }
        }
        /// <summary>
        /// This method handlers the Edit command.
        /// </summary>
        /// <param name="cmd">The command that has caused this method to be called.</param>
        public void OnEdit(Command cmd)
        {
            int[] selected_rows = view.GridView.GetSelectedRows();
            // Edit is enabled only for a single selection, so the first handle is the only one;
            // GetRow gives null for a group row, hence the check below.
            FilterTO filterto = (FilterTO)view.GridView.GetRow(selected_rows[0]);
            if (filterto != null)
            {
                EditRow(filterto.FilterId);
            }

        }
        /// <summary>
        /// This method handlers the Import command.
        /// </summary>
        /// <param name="cmd">The command that has caused this method to be called.</param>
        public void OnImport(Command cmd)
        {
            bool successful;

            DialogResult result = view.OpenFileDialog.ShowDialog();

            // Cancelling the dialog, or confirming with an empty file name, skips the import
            // entirely.
            if ((result == DialogResult.OK) && (view.OpenFileDialog.FileName != ""))
            {
                // Subscribed only around ImportFilters, so FilterTitleExists prompts for clashing
                // titles during this import and at no other time.
                services.OnTitleExists += new TitleExistsEventHandler(FilterTitleExists);
                // Pass filename to Services
                successful = services.ImportFilters(view.OpenFileDialog.FileName);

                if (successful)
                {
                    // After a successful import the whole list is reloaded into a new DataSource,
                    // and the groups are expanded again.
                    this.GetFilterData();
                    view.GridView.ExpandAllGroups();
                }
                else
                {
                    ShowErrorDialog(resourceManager.GetString("Str_Error"), resourceManager.GetString("Str_Invalid_File"));
                }

                // Removing with a fresh delegate works because delegates compare equal by target
                // and method; this line runs after both success and failure.
                services.OnTitleExists -= new TitleExistsEventHandler(FilterTitleExists);

            }
        }

        /// <summary>
        /// This method handlers the Export command.
        /// </summary>
        /// <param name="cmd">The command that has caused this method to be called.</param>
        public void OnExport(Command cmd)
        {
            DialogResult result = view.SaveFileDialog.ShowDialog();

            if (result == DialogResult.OK)
            {
                //copy mem filter file to file user has specified.
                File.Copy(this.services.GetFilterFilePath(), view.SaveFileDialog.FileName, true);
            }

        }

        /// <summary>
        /// This method handlers the SelectAll command.
        /// </summary>
        /// <param name="cmd">The command that has caused this method to be called.</param>
        public void OnSelectAll(Command cmd)
        {
            view.GridView.SelectAll();
        }

        /// <summary>
        /// In a DataGridView, for column 1 only, draws the Filter_2 image stretched over each data
        /// cell; RowIndex -1 is the header row, which is skipped. Setting Handled stops the default
        /// painting of the cell.
        /// </summary>
        private void CustomCellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            if (e.ColumnIndex == 1)
            {
                if (e.RowIndex >= 0)
                {
                    Rectangle imageBounds;
                    Rectangle cellBounds = e.CellBounds;


                    imageBounds = new Rectangle(cellBounds.X, e.CellBounds.Y, e.CellBounds.Width, e.CellBounds.Height);
                    e.Graphics.DrawImage(ServiceTool.Presenter.Properties.Resources.Filter_2, imageBounds);
                    e.Handled = true;
                }
            }
        }
        #endregion Command Handlers

        #region Help Methods


        private void GetFilterData()
        {
            // Returns the list that becomes the DataSource; FilterChanged later edits this same
            // instance.
            List<FilterTO> filterlist = new List<FilterTO>();
            filterlist = this.services.GetFilters();
            view.DataGrid.DataSource = filterlist;
        }

        private void SortGrid()
        {
        }


        /// <summary>
        /// Shows the new-filter dialog modally, then reads dialog.Id after it closes and fetches
        /// that filter from the services. This method does not change the grid; grid changes come
        /// only through FilterChanged.
        /// </summary>
        private void AddNewFilter()
        {
            DialogForm dialog;
            dialog_factory = new NewFilterFactory();
            dialog = dialog_factory.GetDialogForm(services);
            dialog.Text = resourceManager.GetString("Str_New_Filter");
            dialog.ShowDialog();
            FilterTO filter = new FilterTO();
            filter.FilterId = dialog.Id;
            filter = this.services.GetFilter(filter);
            dialog.Dispose();
        }

        /// <summary>
        /// Uses the id overload of NewFilterFactory, which opens the same dialog for the filter
        /// with that id, and disposes the dialog once it closes.
        /// </summary>
        private void EditRow(int id)
        {
            DialogForm dialog;
            dialog_factory = new NewFilterFactory();
            dialog = dialog_factory.GetDialogForm(services, id);
            dialog.Text = resourceManager.GetString("Str_Edit_Filter");
            dialog.ShowDialog();
            dialog.Dispose();
        }

        public void ShowErrorDialog(string caption, string text)
        {
            // MessageBox.Show takes the text before the caption; MessageBoxIcon.Hand shows the
            // stop icon.
            MessageBox.Show(text, caption, MessageBoxButtons.OK, MessageBoxIcon.Hand);
        }

        #endregion Help Methods


      
    }
}
