using System;
using System.Collections.Generic;
using System.Resources;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using System.Drawing;

using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

using ServiceTool.Services;
using ServiceTool.CommandManagement;
using ServiceTool.TransferObjects;


namespace ServiceTool.FormFactory
{
    public class ViewManageCategoryFilesPresenter
    {
        #region Fields

        private readonly IViewManageCategoryFiles view;
        private CommandManager command_manager;
        private IServiceToolServices services;
        private DialogFormFactory dialog_factory;
        private ResourceManager resourceManager;
        private DialogFormFactory dialog_form_factory;

        #endregion

        #region Constructor

        public ViewManageCategoryFilesPresenter(IViewManageCategoryFiles view)
        {
            this.view = view;
        }

        #endregion

        #region Properties
        
        public IServiceToolServices Services
        {
            set
            {
                services = value;
            }
        }

        #endregion

        #region public Methods

        /*   #####################################################
            Public methods ################## Public methods ######
            #####################################################  */

        public void Dispose()
        {

           command_manager = null;
           if (services != null)
           {
               services.OnCategoryChange -= new CategoryChangeEventHandler(CategoryChanged);
           }
           services = null;
           dialog_factory = null;
        }

        #endregion

        #region public Initialise

        // Initialise the presenter.
        public void Initialise()
        {
            resourceManager = new ResourceManager("ServiceTool.FormFactory.Resources.FormFactoryPresenter", typeof(ViewManageCategoryFilesPresenter).Assembly);     
            
            // Set the view title.
            view.Title = resourceManager.GetString("Str_Manage_Categories");
        
            // Initialise the Command Manager.
            InitialiseCommandManager();            

            // Subscribe to the CategoryChange event from the Services object.
            services.OnCategoryChange += new CategoryChangeEventHandler(CategoryChanged);
           
            // Set up the data grid view.
            InitailiseGridView();            

            GetCategoryData();
            view.GridView.ExpandAllGroups();
        }
       
        #endregion

        #region Private Initialise Methods

        private void InitialiseCommandManager()
        {
            command_manager = new CommandManager();

            command_manager.Commands.Add(new Command("OK", new Command.ExecuteHandler(OnOK), new Command.UpdateHandler(UpdateOKCommand)));
            command_manager.Commands.Add(new Command("Add", new Command.ExecuteHandler(OnAdd), new Command.UpdateHandler(UpdateAddCommand)));
            command_manager.Commands.Add(new Command("Delete", new Command.ExecuteHandler(OnDelete), new Command.UpdateHandler(UpdateDeleteCommand)));
            command_manager.Commands.Add(new Command("Edit", new Command.ExecuteHandler(OnEdit), new Command.UpdateHandler(UpdateEditCommand)));
            command_manager.Commands.Add(new Command("Import", new Command.ExecuteHandler(OnImport), null));
            command_manager.Commands.Add(new Command("Export", new Command.ExecuteHandler(OnExport), new Command.UpdateHandler(UpdateExportCommand)));
            command_manager.Commands.Add(new Command("SelectAll", new Command.ExecuteHandler(OnSelectAll), null));

            command_manager.Commands["OK"].CommandInstances.Add(new object[]{view.OKButton});
            command_manager.Commands["Add"].CommandInstances.Add(new object[] { view.AddButton });
            command_manager.Commands["Delete"].CommandInstances.Add(new object[] { view.DeleteButton, view.DeleteMenuItem});
            command_manager.Commands["Edit"].CommandInstances.Add(new object[] { view.EditButton, view.EditMenuItem });
            command_manager.Commands["Import"].CommandInstances.Add(new object[] { view.ImportButton });
            command_manager.Commands["Export"].CommandInstances.Add(new object[] { view.ExportButton });
            command_manager.Commands["SelectAll"].CommandInstances.Add(new object[] { view.SelectAllMenuItem });          
        }

        private void InitailiseGridView()
        {
            GridView grid_view = view.GridView;

            grid_view.OptionsView.ShowGroupPanel = false;
            grid_view.OptionsCustomization.AllowFilter = false;
            grid_view.OptionsSelection.UseIndicatorForSelection = false;
            grid_view.OptionsView.ShowIndicator = false;
            grid_view.OptionsCustomization.AllowColumnMoving = false;
            grid_view.OptionsSelection.EnableAppearanceFocusedCell = false;
            grid_view.OptionsSelection.MultiSelect = true;
            grid_view.OptionsSelection.MultiSelectMode = GridMultiSelectMode.RowSelect;
            grid_view.OptionsView.ShowFilterPanelMode = ShowFilterPanelMode.Never;
            grid_view.Appearance.SelectedRow.BackColor = Color.FromArgb(60, 76, 116, 169);
            grid_view.Appearance.FocusedRow.BackColor = Color.FromArgb(60, 76, 116, 169);
            grid_view.Appearance.SelectedRow.Options.UseBackColor = true;
            grid_view.Appearance.FocusedRow.Options.UseBackColor = true;

            // Event Handlers.
            grid_view.SelectionChanged += new DevExpress.Data.SelectionChangedEventHandler(GridViewSelectionChanged);

            grid_view.CustomDrawCell += new RowCellCustomDrawEventHandler(this.GridViewCustomDrawCell);
            grid_view.ShowGridMenu += new GridMenuEventHandler(this.GridViewShowGridMenu);
            grid_view.DoubleClick += new EventHandler(GridViewDoubleClick);

            AddColumnsToView(grid_view);

            grid_view.OptionsView.RowAutoHeight = true;
            grid_view.OptionsNavigation.UseTabKey = false; // Prevent tab key cycling through the rows.

            grid_view.Columns["Filename"].GroupIndex = 0; // Group by File.  

        }

        private void AddColumnsToView(GridView grid_view)
        {
            int visible_index = 0;

            GridColumn column = new GridColumn();

            column.Name = "CategoryId";
            column.FieldName = "CategoryId";
            column.Caption = "CategoryId";
            column.VisibleIndex = visible_index++;
            column.OptionsColumn.AllowEdit = false;
            column.Visible = false;
            column.AppearanceCell.Options.HighPriority = true;
            column.AppearanceCell.Options.UseTextOptions = true;
            column.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            column.AppearanceHeader.Options.UseTextOptions = true;
            column.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;

            grid_view.Columns.Add(column);

            column = new GridColumn();

            column.Name = "Colour";
            column.FieldName = "Colour";
            column.Caption = resourceManager.GetString("Str_Colour");
            column.VisibleIndex = visible_index++;
            column.OptionsColumn.AllowEdit = false;
            column.Visible = true;
            column.Width = 25;
            column.OptionsColumn.ShowCaption = false;
            column.OptionsColumn.FixedWidth = true;
            column.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            column.OptionsColumn.AllowSize = false;
            column.AppearanceCell.Options.HighPriority = true;
            column.AppearanceCell.Options.UseTextOptions = true;
            column.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            column.AppearanceHeader.Options.UseTextOptions = true;
            column.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;

            grid_view.Columns.Add(column);

            column = new GridColumn();

            column.Name = "Filename";
            column.FieldName = "Filename";
            column.Caption = resourceManager.GetString("Str_File");
            column.VisibleIndex = visible_index++;
            column.OptionsColumn.AllowEdit = false;            
            column.Visible = true;            
            column.AppearanceCell.Options.HighPriority = true;
            column.AppearanceCell.Options.UseTextOptions = true;
            column.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            column.AppearanceHeader.Options.UseTextOptions = true;
            column.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;

            grid_view.Columns.Add(column);

            // Create a fourth column
            column = new GridColumn();
            
            column.Name = "Title";
            column.FieldName = "Title";
            column.Caption = resourceManager.GetString("Str_Title");
            column.VisibleIndex = visible_index++;
            column.OptionsColumn.AllowEdit = false;         
            column.Visible = true;
            column.AppearanceCell.Options.HighPriority = true;
            column.AppearanceCell.Options.UseTextOptions = true;
            column.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            column.AppearanceHeader.Options.UseTextOptions = true;
            column.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;

            grid_view.Columns.Add(column);

            column = new GridColumn();
            
            column.Name = "Description";
            column.FieldName = "Description";
            column.Caption = resourceManager.GetString("Str_Description");
            column.VisibleIndex = visible_index++;
            column.OptionsColumn.AllowEdit = false;            
            column.Visible = true;
            column.AppearanceCell.Options.HighPriority = true;
            column.AppearanceCell.Options.UseTextOptions = true;
            column.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            column.AppearanceHeader.Options.UseTextOptions = true;
            column.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;

            // Create a an inner repository to set the memo edit columns to wrap the text.
            DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit repository1 = 
                new DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit();

            view.DataGrid.RepositoryItems.Add(repository1); // Add the repository to the grid.

            repository1.WordWrap = true;
            repository1.ReadOnly = true;
            column.ColumnEdit = repository1;

            grid_view.Columns.Add(column);    
        }

        private void GridViewShowGridMenu(object sender, GridMenuEventArgs e)
        {
            e.Allow = false;
        }
        
        private void GridViewDoubleClick(object sender, EventArgs e)
        {
            Point loc = view.DataGrid.PointToClient(Control.MousePosition);

            GridHitInfo info = view.GridView.CalcHitInfo(loc);

            if ((info.HitTest == GridHitTest.RowCell))
            {
                int row_index = info.RowHandle;
                CategoryTO category = (CategoryTO)view.GridView.GetRow(row_index);

                if (services.IsInDefaultCategoryFile(category))
                { 
                    EditRow(category.CategoryId);
                }
                
            }

        }

        private void GridViewCustomDrawCell(object sender, DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventArgs e)
        {
            if (e.Column.FieldName == "Colour")
            {
                Rectangle rect = e.Bounds;
                using (Brush brush = new SolidBrush(Color.FromArgb(System.Convert.ToInt32(e.CellValue))))
                {
                    e.Graphics.FillRectangle(brush, rect);
                }
                e.Handled = true;

            }    
        }

        private void GridViewRowCellStyle(object sender, RowCellStyleEventArgs e)
        {
            // Set the row colour to the category colour
            CategoryTO mapping = (CategoryTO)view.GridView.GetRow(e.RowHandle);
            e.Appearance.BackColor = Color.FromArgb(mapping.Colour);
            e.Appearance.Options.UseBackColor = true;
        }

        private void GridViewSelectionChanged(object sender, DevExpress.Data.SelectionChangedEventArgs e)
        {
            if (e.Action == CollectionChangeAction.Add ||
                (e.Action == CollectionChangeAction.Refresh &&
                 view.GridView.SelectedRowsCount > 0))
            {
                view.GridView.BeginSelection();

                // Make sure the row can be selected. If not, it is removed from the selection
                foreach (int row in view.GridView.GetSelectedRows())
                {
                    CategoryTO mapping = (CategoryTO)view.GridView.GetRow(row);
                    if (view.GridView.IsGroupRow(row) ||
                        !services.IsInDefaultCategoryFile(mapping))
                    {
                        view.GridView.UnselectRow(row);
                    }
                }
                view.GridView.EndSelection();
            }
        }

        private void CategoryChanged(CategoryActions action, CategoryTO categoryto)
        {
            // Get the current data source from the grid.
            List<CategoryTO> categoryto_list = (List<CategoryTO>)view.DataGrid.DataSource;

            switch (action)
            {
                case CategoryActions.INSERT:

                    // Add the category to the collection>
                    categoryto_list.Add(categoryto);
                    view.DataGrid.RefreshDataSource();
                    break;

                case CategoryActions.DELETE:
                    
                    // Delete the category from the collection.
                    categoryto_list.Remove(categoryto);
                    view.DataGrid.RefreshDataSource();
                    break;

                case CategoryActions.UPDATE:

                    CategoryTO categoryto_to_modify = categoryto_list.Find(
                        categoryto_to_find => categoryto_to_find.CategoryId == categoryto.CategoryId);

                    if (categoryto_to_modify != null)
                    {
                        categoryto_to_modify.Colour = categoryto.Colour;
                        categoryto_to_modify.Description = categoryto.Description;
                        categoryto_to_modify.Title = categoryto.Title;
                    }
                    view.DataGrid.RefreshDataSource();
                    break;
            }
            SortGrid();
        }

        #endregion Event handlers.

        #region Update Commands

        public void UpdateOKCommand(Command cmd)
        {           
        }

        public void UpdateAddCommand(Command cmd)
        {          
        }

        public void UpdateDeleteCommand(Command cmd)
        {
            if (view.GridView.SelectedRowsCount > 0)
            {
                cmd.Enabled = true;
            }
            else
            {
                cmd.Enabled = false;
            }
        }
        
        public void UpdateEditCommand(Command cmd)
        {
            // Only enable if one selection to edit.
            if (view.GridView.SelectedRowsCount > 1 || view.GridView.SelectedRowsCount == 0)
            {
                cmd.Enabled = false;
            }
            else
            {
                cmd.Enabled = true;
            }
        }

        public void UpdateExportCommand(Command cmd)
        {
            cmd.Enabled = services.CategoriesExistInDefaultFile();
        }
        #endregion

        #region Commands

        public void OnOK(Command cmd)
        {
            view.Close();
        }

        public void OnAdd(Command cmd)
        {

            dialog_factory = new NewCategoryFactory();
            
            DialogForm form = dialog_factory.GetDialogForm(services);

            form.Text = resourceManager.GetString("Str_New_Category");
            form.ShowDialog();

            CategoryTO category = new CategoryTO();
            category.CategoryId = form.Guid;
            category = services.GetCategory(category);
           
            form.Dispose();
        }

        public void OnDelete(Command cmd)
        {
            bool devices_assigned = false, categories_exist = false, delete = true;
            
            List<CategoryTO> cat_list = new List<CategoryTO>();
            List<CategoryTO> delete_list = new List<CategoryTO>();
            List<Object> text_entries = new List<object>();

            CategoryTO categoryto = new CategoryTO();

            // Get the selected rows.
            int[] selected_rows = view.GridView.GetSelectedRows();

            // Check devices assigned
            foreach (int row in selected_rows)
            {

                categoryto = (CategoryTO)view.GridView.GetRow(row);
                if (services.IsCategoryInFilter(categoryto.CategoryId)) 
                { 
                    categories_exist = true;
                    CategoryTO cat = services.GetCategory(categoryto);
                    cat_list.Add(cat);
                }
            }

            if (categories_exist)
            {
                // Show warning list.
                string title = resourceManager.GetString("Str_Categories_Exist_In_Filter");
                
                dialog_factory = new WarningListDialogFactory();
                text_entries.Clear();
                foreach (CategoryTO cat in cat_list)
                {
                    text_entries.Add(cat.Title);
                }
                
                DialogForm form = dialog_factory.GetDialogForm(title, text_entries);
                form.ShowDialog();
                form.Dispose();

                delete = false;
            }
            else
            {

                foreach (int row in selected_rows)
                {

                    categoryto = (CategoryTO)view.GridView.GetRow(row);
                    if (services.IsCategoryAssigned(categoryto.CategoryId)) { 
                        devices_assigned = true;
                        CategoryTO cat = services.GetCategory(categoryto);
                        cat_list.Add(cat);
                    }
                    cat_list.Sort(delegate(CategoryTO categoryto1, CategoryTO categoryto2) { return categoryto1.Title.CompareTo(categoryto2.Title); });
                }

                if (cat_list.Count > 0) 
                {
                    // Show resting list.
                    string title = resourceManager.GetString("Str_Categegories_Assigned_To_Devices");
                    string header = resourceManager.GetString("Str_Reset_Categories");

                    text_entries.Clear();
                    foreach (CategoryTO cat in cat_list)
                    {
                        text_entries.Add(cat.Title);
                    }

                    dialog_factory = new OkCancelListDialogFactory();

                    DialogForm form = dialog_factory.GetDialogForm(title, header, text_entries);
                    form.ShowDialog();

                    // If not OK cancel the Delete
                    if (form.Result == DialogResult.OK)
                    {
                        delete = true;
                    }
                    else
                    {
                        delete = false;
                    }
                    form.Dispose();
                }
            }

            // If all ok with Warning list and Resetlist.
            // Delete all categories.
            if (delete)
            {
                foreach (int row in selected_rows)
                {
                    categoryto = (CategoryTO)view.GridView.GetRow(row);
                    delete_list.Add(categoryto);
                }

                foreach (CategoryTO cat in delete_list)
                {
                    // From any devices!!!!
                    if (devices_assigned)
                    {
                        services.RemoveCategoryFromPoints(cat);
                    }
                    services.DeleteCategory(cat);
                }
            }
        }

        public void OnEdit(Command cmd)
        {
            CategoryTO categoryto;

            int[] selected_rows = view.GridView.GetSelectedRows();
            categoryto = (CategoryTO)view.GridView.GetRow(selected_rows[0]);

            EditRow(categoryto.CategoryId);
        }

        public void OnImport(Command cmd)
        {
            bool import;

            DialogResult result = view.OpenFileDialog.ShowDialog();

            if (result == DialogResult.OK && view.OpenFileDialog.FileName != "")
            {
                services.OnTitleExists +=new TitleExistsEventHandler(CategoryTitleExists);
                import = services.ImportCategories(view.OpenFileDialog.FileName);
                if (import)
                {
                    GetCategoryData();
                    view.GridView.ExpandAllGroups();
                }
                else
                {
                    ShowErrorDialog(resourceManager.GetString("Str_Error"), resourceManager.GetString("Str_Invalid_File"));
                }
                services.OnTitleExists -= new TitleExistsEventHandler(CategoryTitleExists);
            }
        }

        public void OnExport(Command cmd)
        {
            DialogResult result = view.SaveFileDialog.ShowDialog();
            if (result == DialogResult.OK)
            {
                File.Copy(services.GetCategoryFilePath(), view.SaveFileDialog.FileName, true);
            }
        }

        public void OnSelectAll(Command cmd)
        {
            view.GridView.SelectAll();
        }

        #endregion Commands

        #region Private methods

        private void CustomCellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            // Manually set the paint event for column index 1 Colour
            if (e.ColumnIndex == 1 && e.RowIndex >= 0)
            {
                Rectangle newRect = e.CellBounds;

                Rectangle rect = new Rectangle(newRect.X + 5, e.CellBounds.Y + 5, e.CellBounds.Width - 10, e.CellBounds.Height - 10);
              
                Brush back_brush = new SolidBrush(e.CellStyle.BackColor);
                Brush point_brush = new SolidBrush(Color.FromArgb(System.Convert.ToInt32(e.Value)));
                Pen point_pen = new Pen(point_brush);

                // Draw coloured patch in cell.
                e.Graphics.FillRectangle(back_brush, e.CellBounds);
                e.Graphics.DrawRectangle(point_pen, rect);
                e.Graphics.FillRectangle(point_brush, rect);
                e.Handled = true;
            }
        
        }

        private void GetCategoryData()
        {
            List<CategoryTO> category_list = new List<CategoryTO>();

            category_list = services.GetCategories();
            view.DataGrid.DataSource = category_list;
        }

        private void SortGrid()
        {

        }

        private void AddNewCategory()
        {

            dialog_factory = new NewCategoryFactory();
            DialogForm form = dialog_factory.GetDialogForm(services);

            form.Text = resourceManager.GetString("Str_New_Category");
            form.ShowDialog();

            CategoryTO category = new CategoryTO();
            category.CategoryId = form.Guid;
            category = services.GetCategory(category);

            form.Dispose();
        }

        private void EditRow(Guid id)
        {
            dialog_factory = new NewCategoryFactory();
            DialogForm form = dialog_factory.GetDialogForm(services, id);

            form.Text = resourceManager.GetString("Str_Edit_Category");
            form.ShowDialog();

            form.Dispose();
        }

        /* Check for category title exists. */
        private void CategoryTitleExists(object sender, TitleExistsEventArgs e)
        {
            dialog_form_factory = new TitleExistsFactory();
            DialogForm form = dialog_form_factory.GetDialogForm(services, e.Object);
            form.ShowDialog();
            form.Dispose();
        }

        public void ShowErrorDialog(string caption, string text)
        {              
            MessageBox.Show(text, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);    
        }

        #endregion
    }
}
