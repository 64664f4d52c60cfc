using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using ServiceTool.Services;
using ServiceTool.CommandManagement;
using ServiceTool.TransferObjects;

namespace ServiceTool.FormFactory
{
  /// <summary>
  /// Presenter for the Manage Filters dialog. Services must be set before Initialise, which
  /// subscribes to its filter events and loads the grid.
  /// </summary>
  public class ViewManageFiltersPresenter
  {
    //Private Fields
    readonly private IViewManageFilters view;
    private CommandManager command_manager;
    private IServiceToolServices services;
    DialogFormFactory dialog_factory;

    /// <summary>
    /// Sets the reference to Services.
    /// </summary>
    public IServiceToolServices Services
    {
      set { services = value; }
    }

    #region Definition for ViewManageFiltersPresenter Constructor
    /// <summary>
    /// Constructor
    /// </summary>
    public ViewManageFiltersPresenter(IViewManageFilters view)
    {
      this.view = view;
    }
		#endregion

		#region Dispose
    /// <summary>
    /// Removes the handler added to services.OnFilterChange and drops references.
    /// </summary>
    public void Dispose()
    {
      if (services != null)
        services.OnFilterChange -= new FilterChangeEventHandler(FilterChanged);
      command_manager = null;
    	services = null;
			dialog_factory = null;
    }
		#endregion

		/// <summary>
    /// Initialise presenter.
    /// </summary>
    public void Initialise()
    {
      view.Title = "Manage Filters";
      InitialiseCommandManager();

      view.DataGrid.CellPainting += new DataGridViewCellPaintingEventHandler(CustomCellPainting);
      view.DataGrid.AdvancedCellBorderStyle.All = DataGridViewAdvancedCellBorderStyle.None;
      view.DataGrid.ReadOnly = true;
      view.DataGrid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;

      // Grid rows are never changed directly by Add, Edit or Delete; they follow the change events
      // raised by the services.
      services.OnFilterChange += new FilterChangeEventHandler(FilterChanged);
      GetFilterData();
    }

    /// <summary>
    /// Initialises CommandManager
    /// </summary>
    private void InitialiseCommandManager()
    {
      command_manager = new CommandManager();

      command_manager.Commands.Add(new Command("OK", new Command.ExecuteHandler(OnOK), new Command.UpdateHandler(UpdateOKCommand)));
      command_manager.Commands.Add(new Command("Add", new Command.ExecuteHandler(OnAdd), new Command.UpdateHandler(UpdateAddCommand)));
      command_manager.Commands.Add(new Command("Delete", new Command.ExecuteHandler(OnDelete), new Command.UpdateHandler(UpdateDeleteCommand)));
      command_manager.Commands.Add(new Command("Edit", new Command.ExecuteHandler(OnEdit), new Command.UpdateHandler(UpdateEditCommand)));
      command_manager.Commands.Add(new Command("SelectAll", new Command.ExecuteHandler(OnSelectAll), null));

      command_manager.Commands["OK"].CommandInstances.Add(view.OKButton);
      command_manager.Commands["Add"].CommandInstances.Add(view.AddButton);
      command_manager.Commands["Delete"].CommandInstances.Add(view.DeleteButton);
      command_manager.Commands["Delete"].CommandInstances.Add(view.DeleteMenuItem);
      command_manager.Commands["Edit"].CommandInstances.Add(view.EditButton);
      command_manager.Commands["Edit"].CommandInstances.Add(view.EditMenuItem);
      command_manager.Commands["SelectAll"].CommandInstances.Add(view.SelectAllMenuItem);
    }

    /// <summary>
    /// Event triggered when the filter TOs have changed. Updates the Data Grid to reflect the change.
    /// </summary>
    private void FilterChanged(FilterActions action, FilterTO filterto)
    {

			DataGridViewRow row;
			// Row layout is fixed: hidden id, icon cell (painted, value null), then title. It must
			// match the columns set up in GetFilterData.
			object[] row_data = new object[] { filterto.FilterId, null, filterto.Title };
			switch (action)
			{
				case FilterActions.Added:
					view.DataGrid.Rows.Add(row_data);
					break;
				case FilterActions.Deleted:
					row =FindRow(filterto.FilterId);
					// A delete or update for an id not in the grid is ignored.
					if (row != null)
						view.DataGrid.Rows.Remove(row);
					break;
				case FilterActions.Updated:
					row = FindRow(filterto.FilterId);
					if (row != null)
						row.SetValues(row_data);
					break;
				default:
					break;
			}
      // Re-sort after every change so that added or renamed filters land in title order.
      SortGrid();
    }
    #region UpdateOKCommand
    /// <summary>
    /// Determine whether to activate the OK command
    /// </summary>
    public void UpdateOKCommand(Command cmd)
    {

    }
    #endregion

    #region UpdateAddCommand
    /// <summary>
    /// Determine whether to activate the Add command
    /// </summary>
    public void UpdateAddCommand(Command cmd)
    {
    }
    #endregion

    #region UpdateDeleteCommand
    /// <summary>
    /// Determine whether to activate the Delete command
    /// </summary>
    public void UpdateDeleteCommand(Command cmd)
    {
      if (view.DataGrid.SelectedRows.Count > 0)
      {
        cmd.Enabled = true;
        return;
      }
      cmd.Enabled = false;
    }
    #endregion

    #region UpdateEditCommand
    /// <summary>
    /// Determine whether to activate the Edit command
    /// </summary>
    public void UpdateEditCommand(Command cmd)
    {
      // Edit needs exactly one selected row; none or several disable it.
      if (view.DataGrid.SelectedRows.Count > 1 || view.DataGrid.SelectedRows.Count == 0)
      {
        cmd.Enabled = false;
        return;
      }

      cmd.Enabled = true;
    }
    #endregion

    #region OnOK
    /// <summary>
    /// Close the form.
    /// </summary>
    public void OnOK(Command cmd)
    {
      view.Close();
    }
    #endregion

    #region OnAdd
    /// <summary>
    /// Display a new (empty) Filter
    /// </summary>
    public void OnAdd(Command cmd)
    {
      AddNewFilter();
    }
    #endregion

    #region OnDelete
    /// <summary>
    /// Delete the selected filters (if any) from the Data Store
    /// </summary>
    public void OnDelete(Command cmd)
    {
      FilterTO to = new FilterTO();
      foreach (DataGridViewRow row in view.DataGrid.SelectedRows)
      {
        // One FilterTO is reused for every selected row, with only its id reset before each delete
        // call. Each delete raises a change event that may remove a row while SelectedRows is
        // being looped over.
        to.FilterId = Convert.ToInt32(row.Cells[0].Value);
        services.DeleteFilter(to);
      }
    }
    #endregion

    #region OnEdit
    /// <summary>
    /// Display the selected filter (if any) so that it can be edited
    /// </summary>
    public void OnEdit(Command cmd)
    {
      // Only reached when Edit is enabled, which needs exactly one selected row, so index 0
      // exists.
      int id = Convert.ToInt32(view.DataGrid.SelectedRows[0].Cells[0].Value);
      EditRow(id);
    }
    #endregion

    #region OnSelectAll
    /// <summary>
    /// Select all the rows in the datagrid
    /// </summary>
    public void OnSelectAll(Command cmd)
    {
      view.DataGrid.SelectAll();
    }
		#endregion

		#region FindRow
		/// <summary>
		/// Attempts to find a row with the specified unique id in the first column.
		/// </summary>
		private DataGridViewRow FindRow(int id)
		{
			// Returns the first row whose id column matches, or null when none does.
			DataGridViewRow retval = null;
			foreach (DataGridViewRow row in view.DataGrid.Rows)
			{
				if (Convert.ToInt32(row.Cells[0].Value) == id)
				{
					retval = row;
					break;
				}
			}
			return retval;
		}
		#endregion

    /// <summary>
    /// Custom Paint for the View Icon Cell
    /// </summary>
    private void CustomCellPainting(object sender, DataGridViewCellPaintingEventArgs e)
    {
      // Draws the filter icon over column 1 in data rows only; RowIndex -1 is the header and keeps
      // the default painting.
      if (e.ColumnIndex == 1 && e.RowIndex >= 0)
      {
        Rectangle source_rect = e.CellBounds;
        Rectangle dest_rect = new Rectangle(source_rect.X, e.CellBounds.Y, e.CellBounds.Width, e.CellBounds.Height);
        e.Graphics.DrawImage(Properties.Resources.Filter_2, dest_rect);

        // Marks the cell as painted so the grid does not draw its default content over the icon.
        e.Handled = true;
      }
    }

    #region GetFilterData
    /// <summary>
    /// Get all filters from the data store and update the data grid with those filters
    /// </summary>
    private void GetFilterData()
    {

      List<FilterTO> filters = new List<FilterTO>();
      filters = services.GetFilters();
      view.DataGrid.Rows.Clear();
      // These handlers are added each time this runs, so calling it again would attach them twice
      // and fire them twice.
      view.DataGrid.CellDoubleClick += new DataGridViewCellEventHandler(DataGridCellDoubleClick);
      view.DataGrid.KeyDown += new KeyEventHandler(DataGridKeyDown);
      // Three columns: 0 holds the id and is hidden, 1 is the 20-pixel icon, 2 is the title and
      // the only sortable one.
      view.DataGrid.ColumnCount = 3;
      view.DataGrid.Columns[0].Visible = false;
      view.DataGrid.Columns[1].Width = 20;
      view.DataGrid.Columns[2].AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;
      view.DataGrid.Columns[0].SortMode = DataGridViewColumnSortMode.NotSortable;
      view.DataGrid.Columns[1].SortMode = DataGridViewColumnSortMode.NotSortable;
      view.DataGrid.Columns[2].SortMode = DataGridViewColumnSortMode.Automatic;
      foreach (FilterTO to in filters)
      {
        object[] objarray = new object[] { to.FilterId, null, to.Title };
        view.DataGrid.Rows.Add(objarray);
      }
      SortGrid();
    }
    #endregion

    #region DataGridCellDoubleClick
    /// <summary>
    /// Data Grid Double Click Event. Calls the Edit function if only one row is selected.
    /// </summary>
    private void DataGridCellDoubleClick(object sender, DataGridViewCellEventArgs e)
    {
      // A double click edits only when exactly one row is selected.
      if (view.DataGrid.SelectedRows.Count == 1 && e.RowIndex >= 0)
      {
        int id = Convert.ToInt32(view.DataGrid.Rows[e.RowIndex].Cells[0].Value);
        EditRow(id);
      }
    }
    #endregion
    #region DataGridKeyDown
    /// <summary>
    /// Data Grid Key Down Event Handler
    /// </summary>
    private void DataGridKeyDown(object sender, KeyEventArgs e)
    {
      // Enter edits the single selected row; Insert opens the new filter dialog whatever the
      // selection.
      if (view.DataGrid.SelectedRows.Count == 1 && e.KeyCode == Keys.Return)
      {
        int id = Convert.ToInt32(view.DataGrid.SelectedRows[0].Cells[0].Value);
        EditRow(id);
      }

      else if (e.KeyCode == Keys.Insert)
      {
        AddNewFilter();
      }
    }
    #endregion
    #region SortGrid
    /// <summary>
    /// Sorts the grid based on ascending alphanumeric order of the 3rd column
    /// </summary>
    private void SortGrid()
    {
      // Sorts by title ascending, using the grid's default comparison of the cell values.
      view.DataGrid.Sort(view.DataGrid.Columns[2], System.ComponentModel.ListSortDirection.Ascending);
    }
    #endregion
    #region AddNewFilter
    /// <summary>
    /// Displays the New Filter Dialog
    /// </summary>
    private void AddNewFilter()
    {
      dialog_factory = new NewFilterFactory();
      // Modal dialog; once it closes, its Id is used to read the saved filter back from the
      // services.
      DialogForm dialog = dialog_factory.GetDialogForm(services);
      dialog.Text = "New Filter";
      dialog.ShowDialog();
      FilterTO filter = new FilterTO();
      filter.FilterId = dialog.Id;
      filter = services.GetFilter(filter);

      dialog.Dispose();
    }
    #endregion
    #region EditRow
    /// <summary>
    /// Display the selected filter (if any) so that it can be edited
    /// </summary>
    private void EditRow(int id)
    {
      dialog_factory = new NewFilterFactory();
      // The id argument is replaced by the first selected row's id, so double click and Enter edit
      // the selected row, not the one passed in.
      id = Convert.ToInt32(view.DataGrid.SelectedRows[0].Cells[0].Value);
      DialogForm dialog = dialog_factory.GetDialogForm(services, id);
      dialog.Text = "Edit Filter";
      dialog.ShowDialog();
      dialog.Dispose();
    }
    #endregion
  }

}
