/*
 * Shows the categories in a grid with a hidden id, a colour swatch and a title, and links buttons
 * and menu items to OK, Add, Delete, Edit and SelectAll commands through a CommandManager.
 * Initialise must run after the Services setter, because it subscribes to the services'
 * category-change event and loads the grid from GetCategories. After loading, grid rows change
 * only in CategoryChanged, which inserts, removes or rewrites a row and then re-sorts by title.
 * Delete checks filter use and point assignment before it deletes anything.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;
using ServiceTool.CommandManagement;
using ServiceTool.Services;
using ServiceTool.TransferObjects;

#endregion

namespace ServiceTool.FormFactory
{
    public class ViewManageCategoriesPresenter
    {
        /// <summary>
        /// Set once in the constructor; the presenter configures and reads the grid, buttons and
        /// menu items through it.
        /// </summary>
        private readonly IViewManageCategories view;

        /// <summary>
        /// Binds each command name to its execute handler, its update handler and the controls that
        /// trigger it.
        /// </summary>
        private CommandManager command_manager;

        private IServiceToolServices services;
        private DialogFormFactory dialog_factory;
        private ResourceManager resourceManager;

        /// <summary>
        /// Must be assigned before Initialise, which uses services without a null check.
        /// </summary>
        public IServiceToolServices Services
        {
            set { services = value; }
        }

        public ViewManageCategoriesPresenter(IViewManageCategories view)
        {
            this.view = view;
        }

        /// <summary>
        /// Clears the command manager, services and dialog factory references; the view and
        /// resource manager are kept.
        /// </summary>
        public void Dispose()
        {
            command_manager = null;
            services = null;
            dialog_factory = null;
        }

        /// <summary>
        /// The resource manager is created first because the title, and later the dialogs, read
        /// strings from it; the grid is configured before the data is loaded.
        /// </summary>
        public void Initialise()
        {
            resourceManager = new ResourceManager("ServiceTool.FormFactory.Resources.FormFactoryPresenter", typeof (ViewManageCategoriesPresenter).Assembly);
            view.Title = resourceManager.GetString("Str_Manage_Categories");

            InitialiseCommandManager();

            // Column 1 holds a colour integer that CustomCellPainting draws as a swatch instead of
            // text.
            view.DataGrid.CellPainting += CustomCellPainting;
            view.DataGrid.AdvancedCellBorderStyle.All = DataGridViewAdvancedCellBorderStyle.None;
            view.DataGrid.ReadOnly = true;
            view.DataGrid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;

            // Rows are added, removed or rewritten from this event rather than by reloading the
            // whole grid.
            services.OnCategoryChange += CategoryChanged;

            GetCategoryData();
        }

        private void InitialiseCommandManager()
        {
            // SelectAll is given a null update handler, so no update logic here changes its
            // enabled state.
            command_manager = new CommandManager();
            command_manager.Commands.Add(new Command("OK", OnOK, UpdateOKCommand));
            command_manager.Commands.Add(new Command("Add", OnAdd, UpdateAddCommand));
            command_manager.Commands.Add(new Command("Delete", OnDelete, UpdateDeleteCommand));
            command_manager.Commands.Add(new Command("Edit", OnEdit, UpdateEditCommand));
            command_manager.Commands.Add(new Command("SelectAll", OnSelectAll, null));

            command_manager.Commands["OK"].CommandInstances.Add(new object[] {view.OKButton});
            command_manager.Commands["Add"].CommandInstances.Add(new object[] {view.AddButton});
            // Delete and Edit each bind a button and a menu item, so both controls trigger the
            // same command.
            command_manager.Commands["Delete"].CommandInstances.Add(new object[] {view.DeleteButton, view.DeleteMenuItem});
            command_manager.Commands["Edit"].CommandInstances.Add(new object[] {view.EditButton, view.EditMenuItem});
            command_manager.Commands["SelectAll"].CommandInstances.Add(new object[] {view.SelectAllMenuItem});
        }

        private void CategoryChanged(CategoryActions action, CategoryTO categoryto)
        {
            // The value order must match the columns set up in GetCategoryData: hidden id, colour,
            // title.
            object[] valuearray = {categoryto.CategoryId, categoryto.Colour, categoryto.Title};

            switch (action)
            {
            	case CategoryActions.INSERT:
                {
                    view.DataGrid.Rows.Add(valuearray);
                    break;
                }

                case CategoryActions.DELETE:
                {
                    // A DELETE or UPDATE for an id that is not in the grid is ignored.
                    DataGridViewRow row = FindRow(categoryto.CategoryId);
                    if (row != null)
                        view.DataGrid.Rows.Remove(row);
                    break;
                }

                case CategoryActions.UPDATE:
                {
                    DataGridViewRow row = FindRow(categoryto.CategoryId);
                    if (row != null)
                        row.SetValues(valuearray);
                    break;
                }
            }

            // Rows.Add appends at the end, so re-sorting keeps the title order after inserts and
            // renames.
            SortGrid();
        }

        #region CommandActions

        public void UpdateOKCommand(Command cmd)
        {
        }

        public void UpdateAddCommand(Command cmd)
        {
        }

        /// <summary>
        /// Enabled when one or more rows are selected.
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

        public void UpdateEditCommand(Command cmd)
        {
            // Enabled only for exactly one selected row, because OnEdit reads SelectedRows[0];
            // with 0 or 2 rows selected it is disabled.
            if (view.DataGrid.SelectedRows.Count > 1 || view.DataGrid.SelectedRows.Count == 0)
            {
                cmd.Enabled = false;
                return;
            }
            
            cmd.Enabled = true;
        }
        
        public void OnOK(Command cmd)
        {
            view.Close();
        }

        /// <summary>
        /// Shows the new-category dialog modally, then looks up the category by the id the dialog
        /// reports.
        /// </summary>
        public void OnAdd(Command cmd)
        {
            dialog_factory = new NewCategoryFactory();
            DialogForm dialog = dialog_factory.GetDialogForm(services);
            dialog.Text = resourceManager.GetString("StrNew_Category");
            dialog.ShowDialog();

            var category = new CategoryTO {CategoryId = dialog.Guid};
            category = services.GetCategory(category);

            dialog.Dispose();
        }

        /// <summary>
        /// Works in three stages. If any selected category is used in a filter, it lists those
        /// titles in a warning and deletes nothing. Otherwise it lists the assigned categories and
        /// asks OK/Cancel. If deletion goes ahead, it removes and deletes each selected row.
        /// Example: with A assigned and B unassigned, pressing OK calls RemoveCategoryFromPoints
        /// for both A and B, because the flag covers the whole selection.
        /// </summary>
        public void OnDelete(Command cmd)
        {
            bool assigned_to_point = false;
            bool in_filter = false;
            bool answer = true;
            var catagories = new List<CategoryTO>();

            var alertlist = new List<object>();
            string str;
            string str2;

            // A single CategoryTO is reused; only its CategoryId is set before each service call.
            var aCategoryTO = new CategoryTO();
            foreach (DataGridViewRow row in view.DataGrid.SelectedRows)
            {
                aCategoryTO.CategoryId = (Guid) row.Cells[0].Value;
                if (services.IsCategoryInFilter(aCategoryTO.CategoryId))
                {
                    in_filter = true;
                    var category = services.GetCategory(aCategoryTO);
                    catagories.Add(category);
                }
            }

            if (in_filter)
            {
                str = resourceManager.GetString("Str_Categories_Exist_In_Filter");
                dialog_factory = new WarningListDialogFactory();
                alertlist.Clear();
                foreach (CategoryTO cat in catagories)
                    alertlist.Add(cat.Title);
                DialogForm dialog2 = dialog_factory.GetDialogForm(str, alertlist);
                dialog2.ShowDialog();
                dialog2.Dispose();
                // Any category in a filter blocks the whole deletion.
                answer = false;
            }
            else
            {
                // This is reached only when no selected category is in a filter, so catagories
                // starts empty here.
                foreach (DataGridViewRow row in view.DataGrid.SelectedRows)
                {
                    aCategoryTO.CategoryId = (Guid) row.Cells[0].Value;
                    if (services.IsCategoryAssigned(aCategoryTO.CategoryId))
                    {
                        assigned_to_point = true;
                        var category = services.GetCategory(aCategoryTO);
                        catagories.Add(category);
                    }

                    //Sort sort by their title
                    catagories.Sort
                        (
                        (CategoryTO categoryto1, CategoryTO categoryto2) =>
                            {
                                // string.CompareTo is culture-sensitive; because the list is
                                // sorted after every row, it is in title order once the loop ends.
                                return categoryto1.Title.CompareTo(categoryto2.Title);
                            }
                        );
                }

                if (assigned_to_point)
                {
                    str = resourceManager.GetString("Str_Categegories_Assigned_To_Devices");
                    str2 = resourceManager.GetString("Str_Reset_Categories");
                    alertlist.Clear();
                    foreach (CategoryTO cat in catagories)
                        alertlist.Add(cat.Title);
                    dialog_factory = new OkCancelListDialogFactory();
                    DialogForm dialog2 = dialog_factory.GetDialogForm(str, str2, alertlist);
                    dialog2.ShowDialog();
                    // Only OK confirms the deletion; any other result cancels it.
                    if (dialog2.Result == DialogResult.OK)
                        answer = true;
                    else
                        answer = false;
                    dialog2.Dispose();
                }
            }

            // When no selected category is in a filter or assigned, answer stays true and deletion
            // goes ahead without a prompt.
            if (answer)
            {
                foreach (DataGridViewRow row in view.DataGrid.SelectedRows)
                {
                    aCategoryTO.CategoryId = (Guid) row.Cells[0].Value;
                    if (assigned_to_point)
                        services.RemoveCategoryFromPoints(aCategoryTO);
                    services.DeleteCategory(aCategoryTO);
                }
            }
        }     

        public void OnEdit(Command cmd)
        {
            // Relies on exactly one row being selected, which UpdateEditCommand enforces by
            // enabling Edit only in that case.
            var id = (Guid) view.DataGrid.SelectedRows[0].Cells[0].Value;
            EditRow(id);
        }

        public void OnSelectAll(Command cmd)
        {
            view.DataGrid.SelectAll();
        }

        #endregion

        #region GridAccessors
        /// <summary>
        /// Scans the rows in order and compares each hidden column-0 Guid with id, returning the
        /// first match or null. The cast requires every row to hold a Guid in column 0.
        /// </summary>
        private DataGridViewRow FindRow(Guid id)
        {
            DataGridViewRow return_row = null;

            foreach (DataGridViewRow row in view.DataGrid.Rows)
            {
                var row_id = (Guid) row.Cells[0].Value;
                if (row_id == id)
                {
                    return_row = row;
                    break;
                }
            }

            return (return_row);
        }

        /// <summary>
        /// Handles only colour-column data cells; header cells (RowIndex -1) keep default painting.
        /// It fills the cell with the back colour and draws the swatch inset 5 px on each side, so
        /// a 20x22 cell at (0,0) gets a swatch at (5,5) sized 10x12. The value is converted to an
        /// int and used as an ARGB colour. Setting Handled stops the default text painting.
        /// </summary>
        private void CustomCellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            if (e.ColumnIndex == 1 &&
                e.RowIndex >= 0)
            {
                Rectangle bounds = e.CellBounds;
                Rectangle colourarea = new Rectangle(bounds.X + 5, e.CellBounds.Y + 5, e.CellBounds.Width - 10,
                                                     e.CellBounds.Height - 10);
                var background_color_box = new SolidBrush(e.CellStyle.BackColor);
                var colour_box = new SolidBrush(Color.FromArgb(Convert.ToInt32(e.Value)));
                var outline_pen = new Pen(colour_box);

                e.Graphics.FillRectangle(background_color_box, e.CellBounds);
                e.Graphics.DrawRectangle(outline_pen, colourarea);
                e.Graphics.FillRectangle(colour_box, colourarea);
                outline_pen.Dispose();
                colour_box.Dispose();
                background_color_box.Dispose();
                e.Handled = true;
            }
        }

        private void GetCategoryData()
        {
            List<CategoryTO> list = services.GetCategories();

            view.DataGrid.Rows.Clear();
            // These handlers are attached here, on each load, rather than in Initialise.
            view.DataGrid.CellDoubleClick += DataGridCellDoubleClick;
            view.DataGrid.KeyDown += DataGridKeyDown;

            //Add the colours to the datagrid
            view.DataGrid.ColumnCount = 3;
            view.DataGrid.Columns[0].Visible = false;
            view.DataGrid.Columns[1].Width = 20;
			view.DataGrid.Columns[2].Width = 300;

			view.DataGrid.Columns[0].SortMode = DataGridViewColumnSortMode.NotSortable;
			view.DataGrid.Columns[1].SortMode = DataGridViewColumnSortMode.NotSortable;
			view.DataGrid.Columns[2].SortMode = DataGridViewColumnSortMode.Automatic;

            foreach (CategoryTO categoryto in list)
            {
                object[] valuearray = {categoryto.CategoryId, categoryto.Colour, categoryto.Title};

                view.DataGrid.Rows.Add(valuearray);
            }

            SortGrid();
        }

        private void DataGridCellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // Header double-clicks (RowIndex -1) and multi-row selections do nothing.
            if (view.DataGrid.SelectedRows.Count == 1 && e.RowIndex >= 0)
            {
                var guid = (Guid) view.DataGrid.Rows[e.RowIndex].Cells[0].Value;
                EditRow(guid);
            }
        }

        private void DataGridKeyDown(object sender, KeyEventArgs e)
        {
            if (view.DataGrid.SelectedRows.Count == 1)
            {
                // Return edits the single selected row, while Insert opens the add dialog whatever
                // the selection.
                if (e.KeyCode == Keys.Return)
                {
                    var id = (Guid) view.DataGrid.SelectedRows[0].Cells[0].Value;
                    EditRow(id);
                }
            }

            if (e.KeyCode == Keys.Insert)
            {
                AddNewCategory();
            }
        }

        private void SortGrid()
        {
            // Column 2 holds the title, so rows are ordered by title in ascending order.
            view.DataGrid.Sort(view.DataGrid.Columns[2], ListSortDirection.Ascending);
        }

        /// <summary>
        /// Same flow as OnAdd, reached from the Insert key.
        /// </summary>
        private void AddNewCategory()
        {
            dialog_factory = new NewCategoryFactory();
            DialogForm dialog = dialog_factory.GetDialogForm(services);
            dialog.Text = resourceManager.GetString("Str_New_Category");
            dialog.ShowDialog();

            var category = new CategoryTO {CategoryId = dialog.Guid};
            category = services.GetCategory(category);

            dialog.Dispose();
        }


        /// <summary>
        /// Opens the category dialog for an existing id, waits modally and then disposes it.
        /// </summary>
        private void EditRow(Guid id)
        {
            dialog_factory = new NewCategoryFactory();
            DialogForm dialog = dialog_factory.GetDialogForm(services, id);
            dialog.Text = resourceManager.GetString("Str_Edit_Category");
            dialog.ShowDialog();
            dialog.Dispose();
        }

        #endregion
    }

    /// <summary>
    /// Creates a ViewTitleExistsDialog and passes the services and data straight through.
    /// </summary>
    public class TitleExistsFactory : DialogFormFactory
    {
        public override DialogForm GetDialogForm(IServiceToolServices services, object data)
        {
            return new ViewTitleExistsDialog(services, data);
        }
    }
}
