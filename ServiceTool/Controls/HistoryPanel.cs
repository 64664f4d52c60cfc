/*
 * Shows one device history record as a single card in a DevExpress grid with a layout view, under
 * a caption label. The constructor builds the view in a fixed order: designer controls first, then
 * the resource manager, then nine read-only columns whose captions come from that resource
 * manager, and finally binding to a list. Setting History replaces that list's only entry. A
 * display-text handler changes how the cells read without touching the bound values. It shows a
 * dash for one fixed sentinel time in the five date columns and a resource string for loop 0.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Layout;
using DevExpress.Utils;

using ServiceTool.TransferObjects;

namespace ServiceTool.Controls
{
    /// <summary>
    /// Panel for presenting the Servicebox and Region history.
    /// Implements a DevExpress GridControl with LayoutView.
    /// </summary>
    public partial class HistoryPanel : UserControl
    {
        /// <summary>
        /// Sets the 'history' GridControl DataSource.
        /// </summary>
        private List<HistoryEntryTO> histories;
        /// <summary>
        /// The ResourceManager for accessing resource strings.
        /// </summary>
        private System.Resources.ResourceManager resourceManager;

        /// <summary>
        /// Defines the title of the history panel.
        /// </summary>
        public string Title
        {
            // Write-only; the text goes straight into the bold caption label above the grid.
            set {
                this.historyCaption.Text = value;
            }
        }

        /// <summary>
        /// Sets the HistoryEntryTO value.
        /// </summary>
        public HistoryEntryTO History
        {
            // Write-only; the shown entry can only be replaced, never read back from the panel.
            set { this.SetHistory(value); }
        }

        /// <summary>
        /// Create a new instance of HistoryPanel.
        /// </summary>
        public HistoryPanel()
        {
            // Must run first so that historyGrid, historyLayoutView and historyCaption exist
            // before anything below uses them.
            InitializeComponent();

            // Must be created before InitialiseHistoryGrid, because AddColumnsToLayout and the
            // display-text handler read their captions and strings from it.
            this.resourceManager = new System.Resources.ResourceManager(
                "ServiceTool.Controls.Resources.ServiceToolControls",
                typeof(HistoryPanel).Assembly);

            // Columns are added before the data source is bound, so the grid binds to the fields
            // defined here.
            this.InitialiseHistoryGrid();

            histories = new List<HistoryEntryTO>();
            // The grid keeps this same list instance; SetHistory changes its contents rather than
            // assigning a new source, so the binding stays on it.
            this.historyGrid.DataSource = this.histories;
        }

        /// <summary>
        /// Initializes the GirdControl and LayoutView for displaying the history.
        /// </summary>
        private void InitialiseHistoryGrid()
        {
            this.AddColumnsToLayout();

            // These options strip the card down to its fields: no caption, no border and no header
            // panel.
            this.historyLayoutView.OptionsView.ShowCardCaption = false;
            this.historyLayoutView.OptionsView.ShowCardBorderIfCaptionHidden = false;
            this.historyLayoutView.OptionsView.ShowHeaderPanel = false;
            this.historyLayoutView.OptionsView.AllowHotTrackFields = false;
            // Scrolling is turned off because only one entry is ever shown, as SetHistory keeps
            // the list at one item.
            this.historyLayoutView.OptionsBehavior.ScrollVisibility = ScrollVisibility.Never;
            this.historyLayoutView.OptionsSelection.MultiSelect = false;
            // Filtering, sorting and the filter editor are disabled, since they have no use with a
            // single record.
            this.historyLayoutView.OptionsFilter.AllowFilterEditor = false;
            this.historyLayoutView.OptionsCustomization.AllowFilter = false;
            this.historyLayoutView.OptionsCustomization.AllowSort = false;
            // The one card is stretched to fill the whole view in both directions.
            this.historyLayoutView.OptionsSingleRecordMode.StretchCardToViewHeight = true;
            this.historyLayoutView.OptionsSingleRecordMode.StretchCardToViewWidth = true;
            // Hooking the handler here covers every column added above.
            this.historyLayoutView.CustomColumnDisplayText +=
                new CustomColumnDisplayTextEventHandler(
                    historyLayoutView_CustomColumnDisplayText);

            // A new Font is built from the current caption font with only the style changed, so
            // the family and size stay as they were.
            this.historyLayoutView.Appearance.FieldCaption.Font = new Font(this.historyLayoutView.Appearance.FieldCaption.Font, FontStyle.Bold);
        }

        /// <summary>
        /// Changes only the text a cell shows; the values stored in HistoryEntryTO stay as they
        /// are.
        /// </summary>
        private void historyLayoutView_CustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
        {
            // These names must match the FieldName of the five date columns added in
            // AddColumnsToLayout. A renamed column would keep its normal "g" formatting and lose
            // the dash.
            if (e.Column.FieldName == "Created" ||
                e.Column.FieldName == "LastActivated" ||
                e.Column.FieldName ==  "LastTest" ||
                e.Column.FieldName == "LastEnable" ||
                e.Column.FieldName == "LastDisable")
            {
                // The sentinel is compared to the exact tick. A value that differs by even one
                // second still shows as a formatted date.
                DateTime defaultTime = new DateTime(2000, 1, 1, 0, 0, 0);
                // The cast assumes that these five fields hold DateTime values.
                int result = defaultTime.CompareTo((DateTime)e.Value);
                if (result == 0)
                {
                    // Replaces the text from the "g" format, so this sentinel time shows as a bare
                    // dash.
                    e.DisplayText = "-";
                }
            }

            // Convert.ToInt32 maps a null value to 0 as well, so a missing loop number also takes
            // this branch.
            if (e.Column.FieldName == "Loop" && Convert.ToInt32(e.Value) == 0)
            {
                // The text comes from the Str_Panel resource, so it follows the current UI culture
                // of the resource lookup.
                e.DisplayText = this.resourceManager.GetString("Str_Panel");
            }
        }

        /// <summary>
        /// Adds the relevant columns to the GridView for displaying
        /// the region or servicebox history.
        /// </summary>
        private void AddColumnsToLayout()
        {
            // Every column follows the same pattern. FieldName must match a public property of
            // HistoryEntryTO for binding to fill it, and the caption is a resource string.
            LayoutViewColumn col1 = new LayoutViewColumn();
            col1.FieldName = "Node";
            col1.Caption = this.resourceManager.GetString("Str_Node");
            // Editing is disabled on every column, which makes the card read-only.
            col1.OptionsColumn.AllowEdit = false;
            col1.AppearanceCell.TextOptions.HAlignment = HorzAlignment.Near;
            // UseTextOptions must be set, or the HAlignment above is ignored and the default
            // alignment applies.
            col1.AppearanceCell.Options.UseTextOptions = true;
            this.historyLayoutView.Columns.Add(col1);

            LayoutViewColumn col2 = new LayoutViewColumn();
            // The display-text handler watches this column and replaces a value of 0 with a
            // resource string.
            col2.FieldName = "Loop";
            col2.Caption = this.resourceManager.GetString("Str_Loop");
            col2.AppearanceCell.TextOptions.HAlignment = HorzAlignment.Near;
            col2.AppearanceCell.Options.UseTextOptions = true;
            col2.OptionsColumn.AllowEdit = false;
            this.historyLayoutView.Columns.Add(col2);

            LayoutViewColumn col3 = new LayoutViewColumn();
            col3.FieldName = "Address";
            col3.Caption = this.resourceManager.GetString("Str_Address");
            col3.AppearanceCell.TextOptions.HAlignment = HorzAlignment.Near;
            col3.AppearanceCell.Options.UseTextOptions = true;
            col3.OptionsColumn.AllowEdit = false;
            this.historyLayoutView.Columns.Add(col3);

            LayoutViewColumn col4 = new LayoutViewColumn();
            col4.FieldName = "SubAddress";
            col4.Caption = this.resourceManager.GetString("Str_SubAddress");
            col4.AppearanceCell.TextOptions.HAlignment = HorzAlignment.Near;
            col4.AppearanceCell.Options.UseTextOptions = true;
            col4.OptionsColumn.AllowEdit = false;
            this.historyLayoutView.Columns.Add(col4);

            LayoutViewColumn col5 = new LayoutViewColumn();
            col5.FieldName = "Created";
            col5.Caption = this.resourceManager.GetString("Str_Created");
            col5.AppearanceCell.TextOptions.HAlignment = HorzAlignment.Near;
            col5.AppearanceCell.Options.UseTextOptions = true;
            // Together with the "g" string, this formats the value with the standard general short
            // date-time pattern for the current culture. The five date columns share the same
            // setup.
            col5.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            col5.DisplayFormat.FormatString = "g";
            col5.OptionsColumn.AllowEdit = false;
            this.historyLayoutView.Columns.Add(col5);

            LayoutViewColumn col6 = new LayoutViewColumn();
            col6.FieldName = "LastActivated";
            col6.Caption = this.resourceManager.GetString("Str_Last_Activated");
            col6.AppearanceCell.TextOptions.HAlignment = HorzAlignment.Near;
            col6.AppearanceCell.Options.UseTextOptions = true;
            col6.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            col6.DisplayFormat.FormatString = "g";
            col6.OptionsColumn.AllowEdit = false;
            this.historyLayoutView.Columns.Add(col6);

            LayoutViewColumn col7 = new LayoutViewColumn();
            col7.FieldName = "LastTest";
            col7.Caption = this.resourceManager.GetString("Str_Last_Tested");
            col7.AppearanceCell.TextOptions.HAlignment = HorzAlignment.Near;
            col7.AppearanceCell.Options.UseTextOptions = true;
            col7.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            col7.DisplayFormat.FormatString = "g";
            col7.OptionsColumn.AllowEdit = false;
            this.historyLayoutView.Columns.Add(col7);

            LayoutViewColumn col8 = new LayoutViewColumn();
            col8.FieldName = "LastEnable";
            col8.Caption = this.resourceManager.GetString("Str_Last_Enable");
            col8.AppearanceCell.TextOptions.HAlignment = HorzAlignment.Near;
            col8.AppearanceCell.Options.UseTextOptions = true;
            col8.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            col8.DisplayFormat.FormatString = "g";
            col8.OptionsColumn.AllowEdit = false;
            this.historyLayoutView.Columns.Add(col8);

            LayoutViewColumn col9 = new LayoutViewColumn();
            col9.FieldName = "LastDisable";
            col9.Caption = this.resourceManager.GetString("Str_Last_Disable");
            col9.AppearanceCell.TextOptions.HAlignment = HorzAlignment.Near;
            col9.AppearanceCell.Options.UseTextOptions = true;
            col9.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            col9.DisplayFormat.FormatString = "g";
            col9.OptionsColumn.AllowEdit = false;
            this.historyLayoutView.Columns.Add(col9);

        }

        /// <summary>
        /// Sets the HistoryEntryTO List.
        /// </summary>
        /// <param name="value">The new HistoryEntryTO value.</param>
        private void SetHistory(HistoryEntryTO value)
        {
            // Clearing first keeps the list at exactly one entry. Calling this twice in a row
            // leaves only the second value.
            this.histories.Clear();
            this.histories.Add(value);
            this.historyGrid.RefreshDataSource();
        }
    }
}
