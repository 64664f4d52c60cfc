// Compile-surface skeleton of the DevExpress WinForms API used by the project (drawn from its callers).
// Signatures only, NO behaviour. Member placement follows the real DevExpress hierarchy where known.
// Verified: with these 4 files every non-XPO DevExpress reference in the project binds (Roslyn, net48 refs);
// the only remaining DevExpress-related error is the source defect in 016 FilterPopupMenu.cs (unqualified BorderStyles).
// See ../devexpress_ui.md for use counts and which members must carry behaviour.
using System; using System.ComponentModel; using System.Drawing; using System.Windows.Forms;
using DevExpress.Utils; using DevExpress.XtraGrid.Views.Base; using DevExpress.XtraGrid.Columns;
namespace DevExpress.XtraGrid {
  public class GridControl : Control, ISupportInitialize { void System.ComponentModel.ISupportInitialize.BeginInit(){} void System.ComponentModel.ISupportInitialize.EndInit(){} public string DataMember {get;set;} public object DataSource {get;set;} public ControlNavigator EmbeddedNavigator {get;} = new ControlNavigator(); public GridLevelTree LevelTree {get;} = new GridLevelTree();
    public DevExpress.LookAndFeel.UserLookAndFeel LookAndFeel {get;} = new DevExpress.LookAndFeel.UserLookAndFeel(); public BaseView MainView {get;set;} public void RefreshDataSource(){} public DevExpress.XtraEditors.Repository.RepositoryItemCollection RepositoryItems {get;} = new DevExpress.XtraEditors.Repository.RepositoryItemCollection();
    public ViewRepositoryCollection ViewCollection {get;} = new ViewRepositoryCollection(); }
  public class ControlNavigator : Control { public bool ShowToolTips {get;set;} }
  public class GridLevelTree : GridLevelNode { public GridLevelNodeCollection Nodes {get;} = new GridLevelNodeCollection(); }
  public class GridLevelNodeCollection { public void AddRange(GridLevelNode[] n){} }
  public class ViewRepositoryCollection { public void AddRange(BaseView[] v){} }
  public class GridLevelNode { public BaseView LevelTemplate {get;set;} public string RelationName {get;set;} }
}
namespace DevExpress.XtraGrid.Columns {
  public class GridColumn : Component { public AppearanceObject AppearanceCell {get;} = new AppearanceObject(); public AppearanceObject AppearanceHeader {get;} = new AppearanceObject(); public string Caption {get;set;} public DevExpress.XtraEditors.Repository.RepositoryItem ColumnEdit {get;set;}
    public string FieldName {get;set;} public int ImageIndex {get;set;} public string Name {get;set;} public OptionsColumn OptionsColumn {get;} = new OptionsColumn(); public OptionsColumnFilter OptionsFilter {get;} = new OptionsColumnFilter(); public bool Visible {get;set;} public int VisibleIndex {get;set;} public int Width {get;set;} public int GroupIndex {get;set;}
    public FormatInfo DisplayFormat {get;} = new FormatInfo(); }
  public class OptionsColumn { public bool AllowEdit {get;set;} public DefaultBoolean AllowGroup {get;set;} public bool AllowSize {get;set;} public DefaultBoolean AllowSort {get;set;} public bool FixedWidth {get;set;} public bool ShowCaption {get;set;} }
  public class OptionsColumnFilter { public bool AllowFilter {get;set;} }
  public class GridColumnCollection : System.Collections.IEnumerable { public void Add(GridColumn c){} public void AddRange(GridColumn[] c){} public void Clear(){} public GridColumn this[string fieldName] {get{return null;}} public System.Collections.IEnumerator GetEnumerator(){return null;} }
}
namespace DevExpress.XtraGrid.Views.Base {
  public class BaseView : Component, ISupportInitialize { void System.ComponentModel.ISupportInitialize.BeginInit(){} void System.ComponentModel.ISupportInitialize.EndInit(){} public string Name {get;set;} public GridControl GridControl {get;set;} public int DetailHeight {get;set;} public event EventHandler DoubleClick; public event MouseEventHandler MouseDown; }
  public class ColumnView : BaseView { public GridColumnCollection Columns {get;} = new GridColumnCollection(); public event CustomColumnDisplayTextEventHandler CustomColumnDisplayText; public object GetRow(int h){return null;} public object GetRowCellValue(int h, string f){return null;}
    public int[] GetSelectedRows(){return null;} public int SelectedRowsCount {get;} public void SelectAll(){} public void ClearSelection(){} public void UnselectRow(int h){} public void BeginSelection(){} public void EndSelection(){} public void BeginDataUpdate(){} public void EndDataUpdate(){}
    public event DevExpress.Data.SelectionChangedEventHandler SelectionChanged; public bool IsDataRow(int h){return false;} public bool IsGroupRow(int h){return false;} }
  public class CustomColumnDisplayTextEventArgs : EventArgs { public GridColumn Column {get;} = new GridColumn(); public string DisplayText {get;set;} public object Value {get;} }
  public delegate void CustomColumnDisplayTextEventHandler(object sender, CustomColumnDisplayTextEventArgs e);
  public class RowCellCustomDrawEventArgs : EventArgs { public Rectangle Bounds {get;} public object CellValue {get;} public GridColumn Column {get;} = new GridColumn(); public string DisplayText {get;set;} public Graphics Graphics {get;} public bool Handled {get;set;} }
  public delegate void RowCellCustomDrawEventHandler(object sender, RowCellCustomDrawEventArgs e);
  public class FocusedRowChangedEventArgs : EventArgs { public int FocusedRowHandle {get;} }
  public delegate void FocusedRowChangedEventHandler(object sender, FocusedRowChangedEventArgs e);
  public enum ShowFilterPanelMode { Default, ShowAlways, Never }
  public enum ScrollVisibility { Never, Always, Auto }
}
namespace DevExpress.XtraGrid.Views.Grid {
  public class GridViewAppearances { public AppearanceObject FocusedRow {get;} = new AppearanceObject(); public AppearanceObject SelectedRow {get;} = new AppearanceObject(); }
  public class GridOptionsBehavior { public bool AutoPopulateColumns {get;set;} } public class GridOptionsCustomization { public bool AllowColumnMoving {get;set;} public bool AllowColumnResizing {get;set;} public bool AllowFilter {get;set;} public bool AllowQuickHideColumns {get;set;} }
  public class GridOptionsDetail { public bool EnableMasterViewMode {get;set;} public bool ShowDetailTabs {get;set;} } public class GridOptionsEditForm { public int PopupEditFormWidth {get;set;} } public class GridOptionsMenu { public bool EnableColumnMenu {get;set;} }
  public class GridOptionsNavigation { public bool UseTabKey {get;set;} } public class GridOptionsSelection { public bool EnableAppearanceFocusedCell {get;set;} public bool MultiSelect {get;set;} public GridMultiSelectMode MultiSelectMode {get;set;} public bool UseIndicatorForSelection {get;set;} }
  public class GridOptionsView { public bool RowAutoHeight {get;set;} public bool ShowColumnHeaders {get;set;} public ShowFilterPanelMode ShowFilterPanelMode {get;set;} public bool ShowGroupPanel {get;set;} public bool ShowIndicator {get;set;} }
  public class GridView : DevExpress.XtraGrid.Views.Base.ColumnView { public GridViewAppearances Appearance {get;} = new GridViewAppearances(); public DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitInfo CalcHitInfo(Point p){return null;}
    public event RowCellCustomDrawEventHandler CustomDrawCell; public void ExpandAllGroups(){} public int FooterPanelHeight {get;set;} public ScrollVisibility HorzScrollVisibility {get;set;} public object Images {get;set;}
    public GridOptionsBehavior OptionsBehavior {get;} = new GridOptionsBehavior(); public GridOptionsCustomization OptionsCustomization {get;} = new GridOptionsCustomization(); public GridOptionsDetail OptionsDetail {get;} = new GridOptionsDetail(); public GridOptionsEditForm OptionsEditForm {get;} = new GridOptionsEditForm(); public GridOptionsMenu OptionsMenu {get;} = new GridOptionsMenu();
    public GridOptionsNavigation OptionsNavigation {get;} = new GridOptionsNavigation(); public GridOptionsSelection OptionsSelection {get;} = new GridOptionsSelection(); public GridOptionsView OptionsView {get;} = new GridOptionsView();
    public event PopupMenuShowingEventHandler PopupMenuShowing; public event GridMenuEventHandler ShowGridMenu; }
  public class PopupMenuShowingEventArgs : EventArgs { public DevExpress.XtraGrid.Menu.GridViewMenu Menu {get;} = new DevExpress.XtraGrid.Menu.GridViewMenu(); public GridMenuType MenuType {get;} }
  public delegate void PopupMenuShowingEventHandler(object sender, PopupMenuShowingEventArgs e);
  public class GridMenuEventArgs : PopupMenuShowingEventArgs { public bool Allow {get;set;} }
  public delegate void GridMenuEventHandler(object sender, GridMenuEventArgs e);
  public class RowCellStyleEventArgs : EventArgs { public AppearanceObject Appearance {get;} = new AppearanceObject(); public int RowHandle {get;} }
  public enum GridMultiSelectMode { RowSelect, CellSelect }
  public enum GridMenuType { User, Summary, Column, Group, Row }
}
namespace DevExpress.XtraGrid.Menu { public class GridViewMenu : DevExpress.Utils.Menu.DXPopupMenu { } }
namespace DevExpress.XtraGrid.Views.Grid.ViewInfo {
  public class GridHitInfo { public GridHitTest HitTest {get;} public int RowHandle {get;} public bool InColumn {get;} public bool InGroupPanel {get;} }
  public enum GridHitTest { None, RowCell, Row, Column }
}
namespace DevExpress.XtraGrid.Views.Layout {
  public class LayoutViewAppearances { public AppearanceObject FieldCaption {get;} = new AppearanceObject(); } public class LayoutViewOptionsBehavior { public bool Editable {get;set;} public bool ImmediateUpdateRowPosition {get;set;} public bool KeepFocusedRowOnUpdate {get;set;} public ScrollVisibility ScrollVisibility {get;set;} }
  public class LayoutViewOptionsCustomization { public bool AllowFilter {get;set;} public bool AllowSort {get;set;} } public class LayoutViewOptionsFilter { public bool AllowFilterEditor {get;set;} }
  public class LayoutViewOptionsSelection { public bool MultiSelect {get;set;} } public class LayoutViewOptionsSingleRecordMode { public bool StretchCardToViewHeight {get;set;} public bool StretchCardToViewWidth {get;set;} }
  public class LayoutViewOptionsView { public bool AllowHotTrackFields {get;set;} public bool ShowCardBorderIfCaptionHidden {get;set;} public bool ShowCardCaption {get;set;} public ShowFilterPanelMode ShowFilterPanelMode {get;set;} public bool ShowHeaderPanel {get;set;} }
  public class LayoutView : DevExpress.XtraGrid.Views.Base.ColumnView { public LayoutViewAppearances Appearance {get;} = new LayoutViewAppearances(); public Size CardMinSize {get;set;} public LayoutViewOptionsBehavior OptionsBehavior {get;} = new LayoutViewOptionsBehavior(); public LayoutViewOptionsCustomization OptionsCustomization {get;} = new LayoutViewOptionsCustomization();
    public LayoutViewOptionsFilter OptionsFilter {get;} = new LayoutViewOptionsFilter(); public LayoutViewOptionsSelection OptionsSelection {get;} = new LayoutViewOptionsSelection(); public LayoutViewOptionsSingleRecordMode OptionsSingleRecordMode {get;} = new LayoutViewOptionsSingleRecordMode(); public LayoutViewOptionsView OptionsView {get;} = new LayoutViewOptionsView(); public LayoutViewCard TemplateCard {get;set;} }
  public class LayoutViewColumn : DevExpress.XtraGrid.Columns.GridColumn { }
  public class LayoutViewCard : ISupportInitialize { void System.ComponentModel.ISupportInitialize.BeginInit(){} void System.ComponentModel.ISupportInitialize.EndInit(){} public string CustomizationFormText {get;set;} public GroupElementLocation ExpandButtonLocation {get;set;} public GroupElementLocation HeaderButtonsLocation {get;set;} public string Name {get;set;} public string Text {get;set;} }
}
namespace DevExpress.XtraGrid.Views.BandedGrid {
  public class BandedGridView : DevExpress.XtraGrid.Views.Grid.GridView { public GridBandCollection Bands {get;} = new GridBandCollection(); }
  public class GridBandCollection { public void AddRange(GridBand[] b){} }
  public class GridBand { public int VisibleIndex {get;set;} }
}
