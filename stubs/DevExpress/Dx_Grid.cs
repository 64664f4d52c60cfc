// Stand-in for the DevExpress XtraGrid, which no registry serves: a GridControl drawn by a
// System.Windows.Forms DataGridView in virtual mode, its rows read live from the bound list, and
// views that hold the columns, options, selection and events. Only what ServiceTool uses is here.
using System; using System.Collections; using System.Collections.Generic; using System.ComponentModel; using System.Data; using System.Drawing; using System.Linq; using System.Windows.Forms;
using DevExpress.Utils; using DevExpress.XtraGrid.Views.Base; using DevExpress.XtraGrid.Columns;
namespace DevExpress.XtraGrid {
  /// <summary>
  /// Shows the rows of its data source through its main view. The source may be a list, a list
  /// source (DataTable, DataView, server collection) or, with a DataMember, the list held by that
  /// member of the current item of the source.
  /// </summary>
  public class GridControl : Control, ISupportInitialize {
    void ISupportInitialize.BeginInit(){} void ISupportInitialize.EndInit(){}
    internal readonly GridTable Table;
    private object dataSource; private string dataMember; private BaseView mainView; private CurrencyManager currency;
    public GridControl() { Table = new GridTable(this) { Dock = DockStyle.Fill }; Controls.Add(Table); }
    public object DataSource { get { return dataSource; } set { dataSource = value; Rebind(); } }
    public string DataMember { get { return dataMember; } set { dataMember = value; Rebind(); } }
    public BaseView MainView { get { return mainView; } set { mainView = value; if (value != null) value.GridControl = this; Rebind(); } }
    public ControlNavigator EmbeddedNavigator {get;} = new ControlNavigator();
    public GridLevelTree LevelTree {get;} = new GridLevelTree();
    public DevExpress.LookAndFeel.UserLookAndFeel LookAndFeel {get;} = new DevExpress.LookAndFeel.UserLookAndFeel();
    public DevExpress.XtraEditors.Repository.RepositoryItemCollection RepositoryItems {get;} = new DevExpress.XtraEditors.Repository.RepositoryItemCollection();
    public ViewRepositoryCollection ViewCollection {get;} = new ViewRepositoryCollection();
    public void RefreshDataSource() { Table.Reload(); }
    protected override void OnBindingContextChanged(EventArgs e) { base.OnBindingContextChanged(e); Rebind(); }
    /// <summary>The rows the grid shows now.</summary>
    internal IList Rows() {
      IList list = Resolve(dataSource);
      if (list == null || string.IsNullOrEmpty(dataMember)) return list;
      if (currency == null || currency.Position < 0 || currency.Position >= list.Count) return list.Count > 0 && currency == null ? Member(list[0]) : null;
      return Member(currency.Current);
    }
    private IList Member(object item) { return item == null ? null : Resolve(TypeDescriptor.GetProperties(item)[dataMember]?.GetValue(item)); }
    internal static IList Resolve(object source) { IListSource listSource = source as IListSource; return listSource != null ? listSource.GetList() : source as IList; }
    private void Rebind() {
      if (currency != null) currency.PositionChanged -= CurrencyMoved;
      currency = null;
      IList list = Resolve(dataSource);
      if (list != null && !string.IsNullOrEmpty(dataMember) && BindingContext != null) { currency = (CurrencyManager)BindingContext[list]; currency.PositionChanged += CurrencyMoved; }
      Table.Reload();
    }
    private void CurrencyMoved(object sender, EventArgs e) { Table.Reload(); }
  }
  /// <summary>The drawing surface of a grid: one table row for each group heading or data row.</summary>
  internal class GridTable : DataGridView {
    private readonly GridControl owner;
    internal readonly List<int> Handles = new List<int>();
    internal readonly List<string> GroupTexts = new List<string>();
    internal IList Data;
    private int loaded;
    private bool reloading;
    internal GridTable(GridControl owner) {
      // Cells are always read-only and a column's ColumnEdit is never used. XtraGrid views let
      // cells be edited in place by default.
      this.owner = owner; VirtualMode = true; ReadOnly = true; AllowUserToAddRows = false; AllowUserToDeleteRows = false; AutoGenerateColumns = false;
      // The row indicator is always hidden and OptionsView.ShowIndicator is ignored. XtraGrid
      // draws the indicator column by default.
      RowHeadersVisible = false; SelectionMode = DataGridViewSelectionMode.FullRowSelect; BackgroundColor = SystemColors.Window; BorderStyle = BorderStyle.None;
    }
    private ColumnView View { get { return owner.MainView as ColumnView; } }
    internal GridColumn[] Shown() { return View == null ? new GridColumn[0] : View.Columns.Cast<GridColumn>().Where(c => c.Visible && c.VisibleIndex >= 0).OrderBy(c => c.VisibleIndex).ToArray(); }
    internal void Reload() {
      if (reloading) return; reloading = true;
      try {
        ColumnView view = View; IBindingList bound = Data as IBindingList; if (bound != null) bound.ListChanged -= DataChanged;
        Data = owner.Rows(); bound = Data as IBindingList; if (bound != null) bound.ListChanged += DataChanged;
        GridColumn[] shown = Shown();
        if (Columns.Count != shown.Length || Columns.Cast<DataGridViewColumn>().Where((c, i) => c.Tag != shown[i]).Any()) {
          Columns.Clear();
          // Header clicks never sort here, so a row handle stays equal to the row's index in the
          // list. In XtraGrid a header click sorts by default, and row handles follow the sorted
          // order.
          foreach (GridColumn column in shown) Columns.Add(new DataGridViewTextBoxColumn { HeaderText = column.Caption ?? column.FieldName, Width = column.Width > 0 ? column.Width : 100, Tag = column, SortMode = DataGridViewColumnSortMode.NotSortable });
        }
        Handles.Clear(); GroupTexts.Clear();
        // Only the grouped column with the lowest GroupIndex is used. XtraGrid nests one group
        // level for each grouped column.
        GridColumn group = view == null ? null : view.Columns.Cast<GridColumn>().Where(c => c.GroupIndex >= 0).OrderBy(c => c.GroupIndex).FirstOrDefault();
        int count = loaded = Data == null ? 0 : Data.Count;
        if (group == null) { for (int i = 0; i < count; i++) { Handles.Add(i); GroupTexts.Add(null); } }
        else {
          int groupHandle = -1;
          // Groups start expanded here, until CollapseAllGroups is called. XtraGrid shows new
          // groups collapsed unless AutoExpandAllGroups is set.
          bool collapsed = view is DevExpress.XtraGrid.Views.Grid.GridView && ((DevExpress.XtraGrid.Views.Grid.GridView)view).GroupsCollapsed;
          foreach (var g in Enumerable.Range(0, count).GroupBy(i => Convert.ToString(view.GetRowCellValue(i, group.FieldName)))) {
            Handles.Add(groupHandle--); GroupTexts.Add((group.Caption ?? group.FieldName) + ": " + view.DisplayText(group, g.First()));
            if (!collapsed) foreach (int i in g) { Handles.Add(i); GroupTexts.Add(null); }
          }
        }
        ClearSelection();
        RowCount = 0; RowCount = Handles.Count;
        // Of the view's options, only ShowColumnHeaders and MultiSelect take effect. The group
        // panel is never drawn, although ShowGroupPanel defaults to true as in XtraGrid, which
        // does show it.
        if (view is DevExpress.XtraGrid.Views.Grid.GridView) { var options = ((DevExpress.XtraGrid.Views.Grid.GridView)view).OptionsView; ColumnHeadersVisible = options.ShowColumnHeaders; MultiSelect = ((DevExpress.XtraGrid.Views.Grid.GridView)view).OptionsSelection.MultiSelect; }
        Invalidate();
      } finally { reloading = false; }
    }
    /// <summary>A row changed, maybe on another thread: the table is drawn anew.</summary>
    private void DataChanged(object sender, ListChangedEventArgs e) { if (IsHandleCreated) BeginInvoke((MethodInvoker)Invalidate); }
    internal int RowOf(int handle) { return Handles.IndexOf(handle); }
    protected override void OnCellValueNeeded(DataGridViewCellValueEventArgs e) {
      base.OnCellValueNeeded(e);
      if (e.RowIndex >= Handles.Count) return;
      int handle = Handles[e.RowIndex];
      if (handle < 0) { e.Value = e.ColumnIndex == 0 ? GroupTexts[e.RowIndex] : null; return; }
      e.Value = View.DisplayText((GridColumn)Columns[e.ColumnIndex].Tag, handle);
    }
    protected override void OnCellPainting(DataGridViewCellPaintingEventArgs e) {
      if (e.RowIndex >= 0 && e.RowIndex < Handles.Count && e.ColumnIndex >= 0 && Handles[e.RowIndex] >= 0) {
        GridColumn column = (GridColumn)Columns[e.ColumnIndex].Tag;
        if (View.PaintCell(column, Handles[e.RowIndex], e.Graphics, e.CellBounds)) { e.Handled = true; return; }
      }
      base.OnCellPainting(e);
    }
    protected override void OnPaint(PaintEventArgs e) {
      IList now = owner.Rows(); int count = now == null ? 0 : now.Count;
      if (!reloading && (now != Data || loaded != count)) BeginInvoke((MethodInvoker)Reload);
      base.OnPaint(e);
    }
    protected override void OnSelectionChanged(EventArgs e) { base.OnSelectionChanged(e); if (!reloading && View != null) View.RaiseSelectionChanged(); }
    protected override void OnCurrentCellChanged(EventArgs e) { base.OnCurrentCellChanged(e); if (!reloading && View != null) View.RaiseFocusedRowChanged(CurrentCell == null ? int.MinValue : Handles[CurrentCell.RowIndex]); }
    protected override void OnMouseDown(MouseEventArgs e) {
      DXMouseEventArgs dx = new DXMouseEventArgs(e.Button, e.Clicks, e.X, e.Y, e.Delta);
      if (View != null) View.RaiseMouseDown(dx);
      if (dx.Handled) return;
      HitTestInfo hit = HitTest(e.X, e.Y);
      if (e.Button == MouseButtons.Right && hit.Type == DataGridViewHitTestType.ColumnHeader && View is DevExpress.XtraGrid.Views.Grid.GridView) { ((DevExpress.XtraGrid.Views.Grid.GridView)View).ShowColumnMenu(this, e.Location); return; }
      base.OnMouseDown(e);
    }
    protected override void OnDoubleClick(EventArgs e) { base.OnDoubleClick(e); if (View != null) View.RaiseDoubleClick(); }
  }
  public class ControlNavigator : Control { public bool ShowToolTips {get;set;} }
  /// <summary>
  /// Nodes are stored only. No master-detail rows or detail views are ever shown, unlike XtraGrid,
  /// which opens detail views through the relations in the level tree.
  /// </summary>
  public class GridLevelTree : GridLevelNode { public GridLevelNodeCollection Nodes {get;} = new GridLevelNodeCollection(); }
  public class GridLevelNodeCollection : CollectionBase { public void AddRange(GridLevelNode[] nodes) { foreach (GridLevelNode n in nodes) List.Add(n); } }
  public class ViewRepositoryCollection : CollectionBase { public void AddRange(BaseView[] views) { foreach (BaseView v in views) List.Add(v); } }
  public class GridLevelNode { public BaseView LevelTemplate {get;set;} public string RelationName {get;set;} }
}
namespace DevExpress.XtraGrid.Columns {
  public class GridColumn : Component {
    private bool visible; private int visibleIndex = -1, hiddenIndex = -1;
    public AppearanceObject AppearanceCell {get;} = new AppearanceObject(); public AppearanceObject AppearanceHeader {get;} = new AppearanceObject();
    public string Caption {get;set;} public DevExpress.XtraEditors.Repository.RepositoryItem ColumnEdit {get;set;}
    public string FieldName {get;set;} public int ImageIndex {get;set;} public string Name {get;set;} public OptionsColumn OptionsColumn {get;} = new OptionsColumn(); public OptionsColumnFilter OptionsFilter {get;} = new OptionsColumnFilter();
    /// <summary>Showing a column puts it back in its place, or last if it never had one; a place of -1 hides it.</summary>
    public bool Visible { get { return visible; } set { if (!value && visibleIndex >= 0) hiddenIndex = visibleIndex; visible = value; if (value && visibleIndex < 0) visibleIndex = hiddenIndex >= 0 ? hiddenIndex : int.MaxValue / 2; if (!value) visibleIndex = -1; } }
    public int VisibleIndex { get { return visibleIndex; } set { visibleIndex = value; visible = value >= 0; } }
    public int Width {get;set;} public int GroupIndex {get;set;} = -1;
    public FormatInfo DisplayFormat {get;} = new FormatInfo(); }
  public class OptionsColumn { public bool AllowEdit {get;set;} public DefaultBoolean AllowGroup {get;set;} public bool AllowSize {get;set;} public DefaultBoolean AllowSort {get;set;} public bool FixedWidth {get;set;} public bool ShowCaption {get;set;} }
  public class OptionsColumnFilter { public bool AllowFilter {get;set;} }
  public class GridColumnCollection : CollectionBase {
    public void Add(GridColumn c) { List.Add(c); } public void AddRange(GridColumn[] columns) { foreach (GridColumn c in columns) List.Add(c); }
    public GridColumn this[string fieldName] { get { return InnerList.Cast<GridColumn>().FirstOrDefault(c => c.FieldName == fieldName); } } }
}
namespace DevExpress.XtraGrid.Views.Base {
  public class BaseView : Component, ISupportInitialize {
    void ISupportInitialize.BeginInit(){} void ISupportInitialize.EndInit(){}
    public string Name {get;set;} public GridControl GridControl {get;set;} public int DetailHeight {get;set;}
    public event EventHandler DoubleClick; public event MouseEventHandler MouseDown;
    internal void RaiseDoubleClick() { if (DoubleClick != null) DoubleClick(this, EventArgs.Empty); }
    internal void RaiseMouseDown(MouseEventArgs e) { if (MouseDown != null) MouseDown(this, e); }
  }
  /// <summary>
  /// Columns by field name over the grid's rows. A row handle is the row's index in the bound
  /// list; group headings have negative handles.
  /// </summary>
  public class ColumnView : BaseView {
    private int selectionLock; private bool selectionChangedMeanwhile;
    public GridColumnCollection Columns {get;} = new GridColumnCollection();
    public event CustomColumnDisplayTextEventHandler CustomColumnDisplayText;
    public event DevExpress.Data.SelectionChangedEventHandler SelectionChanged;
    public event FocusedRowChangedEventHandler FocusedRowChanged;
    private GridTable Table { get { return GridControl == null ? null : GridControl.Table; } }
    private IList Data { get { return Table == null ? null : Table.Data; } }
    public object GetRow(int h) { return IsDataRow(h) ? Data[h] : null; }
    public object GetRowCellValue(int h, string fieldName) {
      object row = GetRow(h); if (row == null) return null;
      PropertyDescriptor property = TypeDescriptor.GetProperties(row)[fieldName];
      return property == null ? null : property.GetValue(row);
    }
    public bool IsDataRow(int h) { return Data != null && h >= 0 && h < Data.Count; }
    public bool IsGroupRow(int h) { return h < 0 && h != int.MinValue; }
    public int[] GetSelectedRows() { return Table == null ? new int[0] : Table.SelectedRows.Cast<DataGridViewRow>().Select(r => Table.Handles[r.Index]).OrderBy(h => Table.RowOf(h)).ToArray(); }
    public int SelectedRowsCount { get { return Table == null ? 0 : Table.SelectedRows.Count; } }
    public void SelectAll() { if (Table != null) Table.SelectAll(); }
    public void ClearSelection() { if (Table != null) Table.ClearSelection(); }
    public void UnselectRow(int h) { int row = Table == null ? -1 : Table.RowOf(h); if (row >= 0) Table.Rows[row].Selected = false; }
    /// <summary>While selecting is begun, changes raise SelectionChanged only once, at its end, and only if there were any.</summary>
    public void BeginSelection() { selectionLock++; }
    public void EndSelection() { if (--selectionLock == 0 && selectionChangedMeanwhile) { selectionChangedMeanwhile = false; RaiseSelectionChanged(); } }
    /// <summary>
    /// Does nothing here. In XtraGrid it holds back updates, sorting and grouping until
    /// EndDataUpdate.
    /// </summary>
    public void BeginDataUpdate() { }
    public void EndDataUpdate() { if (GridControl != null) GridControl.RefreshDataSource(); }
    /// <summary>
    /// The arguments always carry CollectionChangeAction.Refresh and name no row. XtraGrid can
    /// report Add or Remove for a single row.
    /// </summary>
    internal void RaiseSelectionChanged() { if (selectionLock > 0) selectionChangedMeanwhile = true; else if (SelectionChanged != null) SelectionChanged(this, new DevExpress.Data.SelectionChangedEventArgs(CollectionChangeAction.Refresh)); }
    internal void RaiseFocusedRowChanged(int handle) { if (FocusedRowChanged != null) FocusedRowChanged(this, new FocusedRowChangedEventArgs(handle)); }
    internal string DisplayText(GridColumn column, int handle) {
      object value = GetRowCellValue(handle, column.FieldName);
      string text = value is IFormattable && !string.IsNullOrEmpty(column.DisplayFormat.FormatString) ? ((IFormattable)value).ToString(column.DisplayFormat.FormatString, null) : Convert.ToString(value);
      if (CustomColumnDisplayText != null) { var e = new CustomColumnDisplayTextEventArgs(column, value, text); CustomColumnDisplayText(this, e); text = e.DisplayText; }
      return text;
    }
    internal virtual bool PaintCell(GridColumn column, int handle, Graphics graphics, Rectangle bounds) { return false; }
  }
  public class CustomColumnDisplayTextEventArgs : EventArgs { internal CustomColumnDisplayTextEventArgs(GridColumn column, object value, string text) { Column = column; Value = value; DisplayText = text; } public GridColumn Column {get;} public string DisplayText {get;set;} public object Value {get;} }
  public delegate void CustomColumnDisplayTextEventHandler(object sender, CustomColumnDisplayTextEventArgs e);
  public class RowCellCustomDrawEventArgs : EventArgs { internal RowCellCustomDrawEventArgs(GridColumn column, object value, string text, Graphics graphics, Rectangle bounds) { Column = column; CellValue = value; DisplayText = text; Graphics = graphics; Bounds = bounds; } public Rectangle Bounds {get;} public object CellValue {get;} public GridColumn Column {get;} public string DisplayText {get;set;} public Graphics Graphics {get;} public bool Handled {get;set;} }
  public delegate void RowCellCustomDrawEventHandler(object sender, RowCellCustomDrawEventArgs e);
  /// <summary>
  /// Only the new handle is given. XtraGrid's arguments also carry PrevFocusedRowHandle.
  /// </summary>
  public class FocusedRowChangedEventArgs : EventArgs { internal FocusedRowChangedEventArgs(int handle) { FocusedRowHandle = handle; } public int FocusedRowHandle {get;} }
  public delegate void FocusedRowChangedEventHandler(object sender, FocusedRowChangedEventArgs e);
  public enum ShowFilterPanelMode { Default, ShowAlways, Never }
  public enum ScrollVisibility { Never, Always, Auto }
}
namespace DevExpress.XtraGrid.Views.Grid {
  public class GridViewAppearances { public AppearanceObject FocusedRow {get;} = new AppearanceObject(); public AppearanceObject SelectedRow {get;} = new AppearanceObject(); }
  public class GridOptionsBehavior { public bool AutoPopulateColumns {get;set;} } public class GridOptionsCustomization { public bool AllowColumnMoving {get;set;} public bool AllowColumnResizing {get;set;} public bool AllowFilter {get;set;} public bool AllowQuickHideColumns {get;set;} }
  public class GridOptionsDetail { public bool EnableMasterViewMode {get;set;} public bool ShowDetailTabs {get;set;} } public class GridOptionsEditForm { public int PopupEditFormWidth {get;set;} } public class GridOptionsMenu { public bool EnableColumnMenu {get;set;} }
  public class GridOptionsNavigation { public bool UseTabKey {get;set;} }
  public class GridOptionsSelection { internal Action Changed = delegate {}; private bool multiSelect; public bool EnableAppearanceFocusedCell {get;set;} public bool MultiSelect { get { return multiSelect; } set { multiSelect = value; Changed(); } } public GridMultiSelectMode MultiSelectMode {get;set;} public bool UseIndicatorForSelection {get;set;} }
  /// <summary>Headers and the group panel may be switched while the grid shows.</summary>
  public class GridOptionsView { internal Action Changed = delegate {}; private bool showColumnHeaders = true; public bool RowAutoHeight {get;set;} public bool ShowColumnHeaders { get { return showColumnHeaders; } set { showColumnHeaders = value; Changed(); } } public ShowFilterPanelMode ShowFilterPanelMode {get;set;} public bool ShowGroupPanel {get;set;} = true; public bool ShowIndicator {get;set;} }
  public class GridView : DevExpress.XtraGrid.Views.Base.ColumnView {
    public GridView() { OptionsView.Changed = OptionsSelection.Changed = () => { if (GridControl != null) GridControl.RefreshDataSource(); }; }
    public GridView(GridControl grid) : this() { GridControl = grid; }
    public GridViewAppearances Appearance {get;} = new GridViewAppearances();
    public DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitInfo CalcHitInfo(Point p) {
      GridTable table = GridControl.Table; Point at = table.PointToClient(GridControl.PointToScreen(p));
      DataGridView.HitTestInfo hit = table.HitTest(at.X, at.Y);
      bool cell = hit.Type == DataGridViewHitTestType.Cell && hit.RowIndex >= 0;
      return new DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitInfo(cell ? DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitTest.RowCell : hit.Type == DataGridViewHitTestType.ColumnHeader ? DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitTest.Column : DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitTest.None,
        cell ? table.Handles[hit.RowIndex] : int.MinValue, hit.Type == DataGridViewHitTestType.ColumnHeader);
    }
    public event RowCellCustomDrawEventHandler CustomDrawCell;
    internal bool GroupsCollapsed;
    /// <summary>Groups show their rows, or only their headings once collapsed.</summary>
    public void ExpandAllGroups() { GroupsCollapsed = false; if (GridControl != null) GridControl.RefreshDataSource(); }
    public void CollapseAllGroups() { GroupsCollapsed = true; if (GridControl != null) GridControl.RefreshDataSource(); }
    public int FooterPanelHeight {get;set;} public ScrollVisibility HorzScrollVisibility {get;set;} public object Images {get;set;}
    public GridOptionsBehavior OptionsBehavior {get;} = new GridOptionsBehavior(); public GridOptionsCustomization OptionsCustomization {get;} = new GridOptionsCustomization(); public GridOptionsDetail OptionsDetail {get;} = new GridOptionsDetail(); public GridOptionsEditForm OptionsEditForm {get;} = new GridOptionsEditForm(); public GridOptionsMenu OptionsMenu {get;} = new GridOptionsMenu();
    public GridOptionsNavigation OptionsNavigation {get;} = new GridOptionsNavigation(); public GridOptionsSelection OptionsSelection {get;} = new GridOptionsSelection(); public GridOptionsView OptionsView {get;} = new GridOptionsView();
    public event PopupMenuShowingEventHandler PopupMenuShowing; public event GridMenuEventHandler ShowGridMenu;
    internal override bool PaintCell(GridColumn column, int handle, Graphics graphics, Rectangle bounds) {
      if (CustomDrawCell == null) return false;
      RowCellCustomDrawEventArgs e = new RowCellCustomDrawEventArgs(column, GetRowCellValue(handle, column.FieldName), DisplayText(column, handle), graphics, bounds);
      CustomDrawCell(this, e); return e.Handled;
    }
    /// <summary>The header menu: its items, with the captions the code looks for, can be hidden by the handlers.</summary>
    internal void ShowColumnMenu(Control table, Point at) {
      DevExpress.XtraGrid.Menu.GridViewMenu menu = new DevExpress.XtraGrid.Menu.GridViewMenu();
      // Each item shows only its caption and does nothing when clicked. In XtraGrid these items
      // group, hide, fit or filter columns.
      foreach (string caption in new[] { "Group By Box", "Hide Group By Box", "Remove This Column", "Column Chooser", "Best Fit", "Best Fit (all columns)", "Clear Filter" }) menu.Items.Add(new DevExpress.Utils.Menu.DXMenuItem { Caption = caption, Visible = true });
      GridMenuEventArgs e = new GridMenuEventArgs(menu, GridMenuType.Column) { Allow = true };
      if (ShowGridMenu != null) ShowGridMenu(this, e);
      if (PopupMenuShowing != null) PopupMenuShowing(this, e);
      if (!e.Allow) return;
      ContextMenuStrip strip = new ContextMenuStrip();
      foreach (DevExpress.Utils.Menu.DXMenuItem item in menu.Items) if (item.Visible) strip.Items.Add(item.Caption);
      if (strip.Items.Count > 0) strip.Show(table, at);
    }
  }
  public class PopupMenuShowingEventArgs : EventArgs { internal PopupMenuShowingEventArgs(DevExpress.XtraGrid.Menu.GridViewMenu menu, GridMenuType type) { Menu = menu; MenuType = type; } public DevExpress.XtraGrid.Menu.GridViewMenu Menu {get;} public GridMenuType MenuType {get;} }
  public delegate void PopupMenuShowingEventHandler(object sender, PopupMenuShowingEventArgs e);
  public class GridMenuEventArgs : PopupMenuShowingEventArgs { internal GridMenuEventArgs(DevExpress.XtraGrid.Menu.GridViewMenu menu, GridMenuType type) : base(menu, type) {} public bool Allow {get;set;} }
  public delegate void GridMenuEventHandler(object sender, GridMenuEventArgs e);
  public class RowCellStyleEventArgs : EventArgs { public AppearanceObject Appearance {get;} = new AppearanceObject(); public int RowHandle {get;} }
  public enum GridMultiSelectMode { RowSelect, CellSelect }
  public enum GridMenuType { User, Summary, Column, Group, Row }
}
namespace DevExpress.XtraGrid.Menu { public class GridViewMenu : DevExpress.Utils.Menu.DXPopupMenu { } }
namespace DevExpress.XtraGrid.Views.Grid.ViewInfo {
  public class GridHitInfo { internal GridHitInfo(GridHitTest hitTest, int rowHandle, bool inColumn) { HitTest = hitTest; RowHandle = rowHandle; InColumn = inColumn; } public GridHitTest HitTest {get;} public int RowHandle {get;} public bool InColumn {get;} public bool InGroupPanel {get;} }
  public enum GridHitTest { None, RowCell, Row, Column }
}
namespace DevExpress.XtraGrid.Views.Layout {
  public class LayoutViewAppearances { public AppearanceObject FieldCaption {get;} = new AppearanceObject(); } public class LayoutViewOptionsBehavior { public bool Editable {get;set;} public bool ImmediateUpdateRowPosition {get;set;} public bool KeepFocusedRowOnUpdate {get;set;} public ScrollVisibility ScrollVisibility {get;set;} }
  public class LayoutViewOptionsCustomization { public bool AllowFilter {get;set;} public bool AllowSort {get;set;} } public class LayoutViewOptionsFilter { public bool AllowFilterEditor {get;set;} }
  public class LayoutViewOptionsSelection { public bool MultiSelect {get;set;} } public class LayoutViewOptionsSingleRecordMode { public bool StretchCardToViewHeight {get;set;} public bool StretchCardToViewWidth {get;set;} }
  public class LayoutViewOptionsView { public bool AllowHotTrackFields {get;set;} public bool ShowCardBorderIfCaptionHidden {get;set;} public bool ShowCardCaption {get;set;} public ShowFilterPanelMode ShowFilterPanelMode {get;set;} public bool ShowHeaderPanel {get;set;} }
  /// <summary>The records as rows of their fields, each field under its caption.</summary>
  public class LayoutView : DevExpress.XtraGrid.Views.Base.ColumnView { public LayoutViewAppearances Appearance {get;} = new LayoutViewAppearances(); public Size CardMinSize {get;set;} public LayoutViewOptionsBehavior OptionsBehavior {get;} = new LayoutViewOptionsBehavior(); public LayoutViewOptionsCustomization OptionsCustomization {get;} = new LayoutViewOptionsCustomization();
    /// <summary>
    /// The layout options and TemplateCard are stored only, and records are never drawn as cards,
    /// unlike XtraGrid's LayoutView.
    /// </summary>
    public LayoutViewOptionsFilter OptionsFilter {get;} = new LayoutViewOptionsFilter(); public LayoutViewOptionsSelection OptionsSelection {get;} = new LayoutViewOptionsSelection(); public LayoutViewOptionsSingleRecordMode OptionsSingleRecordMode {get;} = new LayoutViewOptionsSingleRecordMode(); public LayoutViewOptionsView OptionsView {get;} = new LayoutViewOptionsView(); public LayoutViewCard TemplateCard {get;set;} }
  public class LayoutViewColumn : DevExpress.XtraGrid.Columns.GridColumn { }
  public class LayoutViewCard : ISupportInitialize { void ISupportInitialize.BeginInit(){} void ISupportInitialize.EndInit(){} public string CustomizationFormText {get;set;} public GroupElementLocation ExpandButtonLocation {get;set;} public GroupElementLocation HeaderButtonsLocation {get;set;} public string Name {get;set;} public string Text {get;set;} }
}
namespace DevExpress.XtraGrid.Views.BandedGrid {
  /// <summary>
  /// Bands are stored but not drawn, and the columns show as in a plain GridView. XtraGrid draws
  /// band headers above their columns.
  /// </summary>
  public class BandedGridView : DevExpress.XtraGrid.Views.Grid.GridView { public GridBandCollection Bands {get;} = new GridBandCollection(); }
  public class GridBandCollection : CollectionBase { public void AddRange(GridBand[] bands) { foreach (GridBand b in bands) List.Add(b); } }
  public class GridBand { public int VisibleIndex {get;set;} }
}
