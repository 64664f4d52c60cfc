/*
 * Drives the dialog that creates or edits a filter built from groups of conditions. The
 * constructor does most of the setup: it builds a FilterPanel from the services' filter columns,
 * registers an editor for each value type and places the panel in the view. It also marks the
 * filter as new with Id -1 and fills the filter file list. A caller then runs Initialise to add a
 * group for a new filter, or Initialise(Int32) to load a stored filter into the panel. OnOK turns
 * the panel's groups, conditions and operands back into numbered transfer objects, inserts or
 * updates them, and leaves the saved filter and result on the view.
 */
using System;
using System.Collections.Generic;
using System.Resources;
using System.Text;
using System.Windows.Forms;
using ServiceTool.CommandManagement;
using ServiceTool.TransferObjects;
using ServiceTool.Controls;
using ServiceTool.Services;

namespace ServiceTool.FormFactory
{
    public class ViewNewFilterPresenter
    {
        private const UInt16 MAX_TITLE_CHARS = 20;

        private readonly IViewNewFilter view;

        private CommandManager command_manager;
        private IServiceToolServices services;

        /// <summary>
        /// Holds the groups and conditions being edited; OnOK reads them back through its Filter
        /// property.
        /// </summary>
        private FilterPanel filter_panel;

        private ResourceManager resourceManager;

        public IServiceToolServices Services
        {
			set { services = value; }
        }

        /// <summary>
        /// The services argument is used at once for columns, value limits and files, so it must
        /// not be null here.
        /// </summary>
        public ViewNewFilterPresenter(IViewNewFilter view, IServiceToolServices services)
        {
            this.view = view;
            this.services = services;

            resourceManager = new ResourceManager("ServiceTool.FormFactory.Resources.FormFactoryPresenter", typeof(ViewNewFilterPresenter).Assembly);

            // Create the filter panel
            List<FilterColumn> filter_columns = services.GetFilterColumns();
            filter_panel = new FilterPanel(filter_columns);
            filter_panel.Dock = DockStyle.Fill;

            // Registration runs after the panel is created and before it is added to the view.
            RegisterValueTypes();

            // Add the filter panel to the designer panel
            view.DesignerPanel.Controls.Add(filter_panel);

            // Default all filters to be in the filters file
            view.Id = -1;
            view.Title = resourceManager.GetString("Str_New_Filter");
            view.TitleTextBox.MaxLength = MAX_TITLE_CHARS;
            
            List<string> filter_files = services.GetFilterFiles();
            // Ensures the default filters file can always be chosen; no item is picked explicitly
            // here, so OnOK falls back to that file when nothing is selected.
            if (!filter_files.Contains(resourceManager.GetString("Str_Filters")))
            {
                filter_files.Add(resourceManager.GetString("Str_Filters"));
            }
            view.FilterFileCombo.DataSource = filter_files;

            // Set up the presenter commands
            if (command_manager == null) InitialiseCommandManager();
        }

        private void RegisterValueTypes()
        {
            // Each numeric transfer type gets an IntegerEdit whose limits come from the services.
            // The limits are read once here, so later changes to them are not seen by this panel.
            // The value after the maximum repeats the minimum.
            filter_panel.RegisterValueType(typeof(NodeTO),                       typeof(IntegerEdit),    services.GetMinNode(),               services.GetMaxNode(), services.GetMinNode(), "D");
            filter_panel.RegisterValueType(typeof(ZoneTO),                       typeof(IntegerEdit),    services.GetMinZone(),               services.GetMaxZone(), services.GetMinZone(), "D");
            filter_panel.RegisterValueType(typeof(AddressTO),                    typeof(IntegerEdit),    services.GetMinAddress(),            services.GetMaxAddress(), services.GetMinAddress(), "D");
            filter_panel.RegisterValueType(typeof(SubAddressTO),                 typeof(IntegerEdit),    services.GetMinSubAddress(),         services.GetMaxSubAddress(), services.GetMinSubAddress(), "D");
            filter_panel.RegisterValueType(typeof(DetectorNumberTO),             typeof(IntegerEdit),    services.GetMinDetectorNumber(),     services.GetMaxDetectorNumber(), services.GetMinDetectorNumber(), "D");
            filter_panel.RegisterValueType(typeof(LoopTO),                       typeof(IntegerEdit),    services.GetMinLoop(),               services.GetMaxLoop(), services.GetMinLoop(), "D");
            filter_panel.RegisterValueType(typeof(String),                       typeof(DevExpress.XtraEditors.TextEdit),     "<enter text>");
            filter_panel.RegisterValueType(typeof(VisibleStateTO),               typeof(DevExpress.XtraEditors.ComboBoxEdit), services.GetVisibleStatesAsObject());
            filter_panel.RegisterValueType(typeof(BaseMeasurementTypeTO),        typeof(DevExpress.XtraEditors.ComboBoxEdit), services.GetBaseMeasurementTypesAsObject());
            filter_panel.RegisterValueType(typeof(ValueTO),                      typeof(DecimalEdit),    0, "F");
            filter_panel.RegisterValueType(typeof(Boolean),                      typeof(DevExpress.XtraEditors.CheckEdit),    true);
            // DateTime.Now.Date is taken at construction, so a dialog left open past midnight
            // keeps the earlier date.
            filter_panel.RegisterValueType(typeof(DateTime),                     typeof(DevExpress.XtraEditors.DateEdit),     DateTime.Now.Date, "d", "d");
            // Percentage drift passes 0 where the other integer types repeat their minimum.
            filter_panel.RegisterValueType(typeof(PercentageDriftTO),            typeof(IntegerEdit),    services.GetMinPercentageDrift(), services.GetMaxPercentageDrift(), 0, "D");

            List<Advanced.Types.IndexedValue> categories = services.GetCategoriesAsObject();
            // With no categories, CategoryTO gets no registered editor; the list is fetched a
            // second time for the registration.
            if (categories.Count > 0)
            {
                filter_panel.RegisterValueType(typeof(CategoryTO),               typeof(DevExpress.XtraEditors.ComboBoxEdit), services.GetCategoriesAsObject());
            }
        }

        /// <summary>
        /// Afterwards UpdateOKCommand skips the title check but still sets the OK state from the
        /// title length.
        /// </summary>
        public void Dispose()
        {
            command_manager = null;
            services = null;
        }

        /// <summary>
        /// Called for a new filter to add a group to the panel so there is one to edit.
        /// </summary>
        public void Initialise()
        {
            filter_panel.AddGroup();
        }

        /// <summary>
        /// Used instead of Initialise for an existing filter; it does not call AddGroup, so the
        /// panel holds only what BuildFilterPanel adds.
        /// </summary>
        public void Initialise(Int32 initial_id)
        {
            // Set up the presenter properties from their initial value
            view.Id = initial_id;

            FilterTO filterto = new FilterTO();
            filterto.FilterId = initial_id;
            filterto = services.GetFilter(filterto);

            view.TitleTextBox.Text = filterto.Title;
            view.DescriptionTextBox.Text = filterto.Description;
            view.FilterFileCombo.SelectedItem = filterto.Filename;
            // An existing filter stays in its file, so the file choice is locked.
            view.FilterFileCombo.Enabled = false;

            BuildFilterPanel(filterto);
        }

        /// <summary>
        /// Rebuilds the panel's object model from a stored filter. Columns and operands are found
        /// on the panel by their stored names and wrapped in new FilterColumn and FilterOperand
        /// objects. Groups, conditions and operands are added in the order the transfer object
        /// lists them, and the finished filter is handed to the panel once at the end.
        /// </summary>
        private void BuildFilterPanel(FilterTO filterto)
        {
            FilterFilter filter = new FilterFilter();

            foreach (GroupTO groupto in filterto.Groups)
            {
                FilterGroup filterGroup = new FilterGroup();

                filterGroup.LogicalOperand = new FilterOperand(filter_panel.FindOperand(groupto.OperandString));

                foreach (ConditionTO conditionto in groupto.Conditions)
                {
                    FilterCondition condition = new FilterCondition();

                    FilterColumn column = new FilterColumn(filter_panel.FindColumn(conditionto.ColumnName));

                    condition.Column = column;
                    condition.Operand = new FilterOperand(filter_panel.FindOperand(conditionto.OperandString));
                    // Every value field is copied whatever the column's type, mirroring what OnOK
                    // writes.
                    condition.ValueIndex = conditionto.ValueIndex;
                    condition.ValueString = conditionto.ValueString;
                    condition.ValueInteger = conditionto.ValueInteger;
                    condition.ValueFloat = conditionto.ValueFloat;
                    condition.ValueDateTime = conditionto.ValueDateTime;
                    condition.ValueBool = conditionto.ValueBool;

                    filterGroup.Conditions.Add(condition);
                }
                filter.Groups.Add(filterGroup);
            }

            // The filter-level operands are kept apart from each group's own LogicalOperand and
            // restored in list order.
            foreach (OperandTO operandto in filterto.Operands)
            {
                FilterOperand operand = new FilterOperand(filter_panel.FindOperand(operandto.OperandString));

                filter.Operands.Add(operand);
            }

            filter_panel.AddFilter(filter);
        }

        private void InitialiseCommandManager()
        {
            command_manager = new CommandManager();
            command_manager.Commands.Add(new Command("OK", new Command.ExecuteHandler(OnOK), new Command.UpdateHandler(UpdateOKCommand)));
            command_manager.Commands.Add(new Command("Cancel", new Command.ExecuteHandler(OnCancel), null));

            command_manager.Commands["OK"].CommandInstances.Add(new object[] { view.OKButton });
            command_manager.Commands["Cancel"].CommandInstances.Add(new object[] { view.CancelButton });
        }

        public void UpdateOKCommand(Command cmd)
        {
            Int32 id;
            Boolean unique = true;

            if (services != null)
            {
                // Filter titles are checked across all files. Example: a new filter (Id -1) given
                // the title of stored filter 7 disables OK, while editing filter 7 under its own
                // title keeps it enabled.
                Boolean exists = services.FilterTitleExists(view.TitleTextBox.Text, out id);
                if (exists)
                {
                    unique = (id == view.Id);
                }
            }

            // This runs even when services is null, so the length limit still applies after
            // Dispose.
            cmd.Enabled = ((view.TitleTextBox.Text.Length > 0) && (view.TitleTextBox.Text.Length <= MAX_TITLE_CHARS) && unique);
        }

        public void OnOK(Command cmd)
        {
            FilterTO filterto = new FilterTO();
			
            // Set up filter
            filterto.FilterId = view.Id;
			filterto.Title = view.TitleTextBox.Text;
			filterto.Description = view.DescriptionTextBox.Text;
            // The filter is saved into the file chosen in the combo, or the default filters file if none is chosen.
            filterto.Filename = view.FilterFileCombo.SelectedItem as string ?? resourceManager.GetString("Str_Filters");
            // The query text comes from the panel, and the structure below is stored beside it,
            // which is what Initialise(Int32) reads back to rebuild the panel.
            filterto.Query = filter_panel.GenerateFilterQuery();

            // Set up filter groups
            Int32 group_sequence = 0;
            foreach (FilterGroup filter_group in filter_panel.Filter.Groups)
            {
                GroupTO group_to = new GroupTO();
                group_to.GroupSequence = group_sequence;
                group_to.OperandString = filter_group.LogicalOperand.OperandString;
                filterto.Groups.Add(group_to);

                Int32 condition_sequence = 0;
                foreach (FilterCondition filter_condition in filter_group.Conditions)
                {
                    ConditionTO condition_to = new ConditionTO();
                    condition_to.ConditionSequence = condition_sequence;
                    condition_to.ColumnName = filter_condition.Column.ColumnName;
                    condition_to.OperandString = filter_condition.Operand.OperandString;
                    condition_to.ValueIndex = filter_condition.ValueIndex;
                    condition_to.ValueString = filter_condition.ValueString;
                    condition_to.ValueInteger = filter_condition.ValueInteger;
                    condition_to.ValueFloat = filter_condition.ValueFloat;
                    condition_to.ValueDateTime = filter_condition.ValueDateTime;
                    condition_to.ValueBool = filter_condition.ValueBool;
                    group_to.Conditions.Add(condition_to);

                    condition_sequence++;
                }

                group_sequence++;
            }

            // Set up filter operand list
            Int32 operand_sequence = 0;
            foreach (FilterOperand filter_operand in filter_panel.Filter.Operands)
            {
                OperandTO operand_to = new OperandTO();
                operand_to.OperandSequence = operand_sequence;
                operand_to.OperandString = filter_operand.OperandString;
                filterto.Operands.Add(operand_to);

                operand_sequence++;
            }

            // -1 marks a new filter; the id from InsertFilter is written to both the view and the
            // transfer object, so the returned Value carries it.
            if (view.Id == -1)
            {
                view.Id = services.InsertFilter(filterto);
                filterto.FilterId = view.Id;
            }
            else
            {
                services.UpdateFilter(filterto);
            }
			
			// Value and Result are set before Close so the caller can read the saved filter and
			// how the dialog ended.
			view.Value = filterto;				
            view.Result = DialogResult.OK;
            view.Close();
        }

        public void OnCancel(Command cmd)
        {
            view.Result = DialogResult.Cancel;
            view.Close();
        }

        /// <summary>
        /// Appends each column returned by the services to the panel's Columns list.
        /// </summary>
        public void AddColumns()
        {
            List<FilterColumn> columns = services.GetFilterColumns();
            foreach (FilterColumn column in columns)
            {
                filter_panel.Columns.Add(column);
            }
        }
    }
}
