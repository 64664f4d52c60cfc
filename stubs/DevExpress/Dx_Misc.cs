// Stand-in for the DevExpress XtraTreeList, XtraTab, XtraPrinting, Utils, LookAndFeel and Data
// parts of the WinForms suite, which no registry serves, on plain System.Windows.Forms. Only the
// members ServiceTool uses are here.
using System; using System.Collections; using System.Collections.Generic; using System.ComponentModel; using System.Drawing; using System.Linq; using System.Windows.Forms;
using DevExpress.Utils;
namespace DevExpress.XtraTreeList {
  public class TreeListOptionsSelection { public bool EnableAppearanceFocusedCell {get;set;} } public class TreeListOptionsView { public DrawFocusRectStyle FocusRectStyle {get;set;} public bool ShowColumns {get;set;} public bool ShowHorzLines {get;set;} public bool ShowIndicator {get;set;} public bool ShowVertLines {get;set;} }
  public enum DrawFocusRectStyle { None, CellFocus, RowFocus, RowFullFocus }
  /// <summary>
  /// A tree over the records of a list: a record's parent is the record its ParentFieldName
  /// names ("Parent!" is the Parent reference itself), its key the record itself for "This".
  /// A node's text is its visible columns' values, as GetNodeDisplayValue gives them. The
  /// focused node moves the current item of the list, for what else is bound to it.
  /// </summary>
  public class TreeList : Control, ISupportInitialize {
    void ISupportInitialize.BeginInit(){} void ISupportInitialize.EndInit(){}
    private readonly TreeView tree = new TreeView { Dock = DockStyle.Fill, HideSelection = false, BorderStyle = BorderStyle.None };
    private object dataSource; private int updates;
    public TreeList() { Controls.Add(tree); tree.AfterSelect += (s, e) => Focused(e.Node); }
    public DevExpress.XtraTreeList.Columns.TreeListColumnCollection Columns {get;} = new DevExpress.XtraTreeList.Columns.TreeListColumnCollection();
    public object DataSource { get { return dataSource; } set { dataSource = value; Build(); } }
    /// <summary>
    /// Both names start null here: a null key makes each record its own key and a null parent field
    /// makes every record a root. DevExpress starts them at ID and ParentID.
    /// </summary>
    public string KeyFieldName {get;set;} public string ParentFieldName {get;set;}
    public TreeListOptionsSelection OptionsSelection {get;} = new TreeListOptionsSelection(); public TreeListOptionsView OptionsView {get;} = new TreeListOptionsView();
    public object StateImageList { get { return tree.ImageList; } set { tree.ImageList = value as ImageList; } }
    public event GetNodeDisplayValueEventHandler GetNodeDisplayValue; public event GetStateImageEventHandler GetStateImage;
    public void BeginUpdate() { updates++; tree.BeginUpdate(); }
    public void EndUpdate() { tree.EndUpdate(); if (--updates == 0) Build(); }
    public object GetDataRecordByNode(DevExpress.XtraTreeList.Nodes.TreeListNode node) { return node == null ? null : node.Record; }
    public override void Refresh() { foreach (TreeNode node in All(tree.Nodes)) Show(node); base.Refresh(); }
    private IList List { get { IListSource source = dataSource as IListSource; return source != null ? source.GetList() : dataSource as IList; } }
    private static IEnumerable<TreeNode> All(TreeNodeCollection nodes) { foreach (TreeNode node in nodes) { yield return node; foreach (TreeNode child in All(node.Nodes)) yield return child; } }
    private object Field(object record, string field) {
      if (field == "This") return record;
      PropertyDescriptor property = TypeDescriptor.GetProperties(record)[field.TrimEnd('!')];
      return property == null ? null : property.GetValue(record);
    }
    private void Build() {
      if (updates > 0) return;
      tree.Nodes.Clear(); IList list = List; if (list == null) return;
      Dictionary<object, TreeNode> nodes = new Dictionary<object, TreeNode>();
      foreach (object record in list) nodes[Field(record, KeyFieldName ?? "This")] = new TreeNode { Tag = record };
      foreach (object record in list) {
        TreeNode node = nodes[Field(record, KeyFieldName ?? "This")]; object parent = ParentFieldName == null ? null : Field(record, ParentFieldName);
        TreeNode parentNode; (parent != null && nodes.TryGetValue(parent, out parentNode) ? parentNode.Nodes : tree.Nodes).Add(node);
      }
      foreach (TreeNode node in All(tree.Nodes)) Show(node);
      tree.ExpandAll();
    }
    private void Show(TreeNode node) {
      DevExpress.XtraTreeList.Nodes.TreeListNode listNode = new DevExpress.XtraTreeList.Nodes.TreeListNode(node.Level, node.Tag);
      List<string> texts = new List<string>();
      foreach (DevExpress.XtraTreeList.Columns.TreeListColumn column in Columns.Cast<DevExpress.XtraTreeList.Columns.TreeListColumn>().Where(c => c.Visible)) {
        GetNodeDisplayValueEventArgs e = new GetNodeDisplayValueEventArgs(column, listNode, Field(node.Tag, column.FieldName));
        if (GetNodeDisplayValue != null) GetNodeDisplayValue(this, e);
        texts.Add(Convert.ToString(e.Value));
      }
      node.Text = string.Join("  ", texts.Where(t => t != ""));
      if (GetStateImage != null) { GetStateImageEventArgs image = new GetStateImageEventArgs(listNode); GetStateImage(this, image); node.ImageIndex = node.SelectedImageIndex = image.NodeImageIndex; }
    }
    private void Focused(TreeNode node) {
      IList list = List; if (list == null || BindingContext == null || node == null) return;
      int position = list.IndexOf(node.Tag); if (position >= 0) BindingContext[list].Position = position;
    }
  }
  public class GetStateImageEventArgs : EventArgs { internal GetStateImageEventArgs(DevExpress.XtraTreeList.Nodes.TreeListNode node) { Node = node; } public DevExpress.XtraTreeList.Nodes.TreeListNode Node {get;} public int NodeImageIndex {get;set;} = -1; }
  public delegate void GetStateImageEventHandler(object sender, GetStateImageEventArgs e);
  public class GetNodeDisplayValueEventArgs : EventArgs { internal GetNodeDisplayValueEventArgs(DevExpress.XtraTreeList.Columns.TreeListColumn column, DevExpress.XtraTreeList.Nodes.TreeListNode node, object value) { Column = column; Node = node; Value = value; } public DevExpress.XtraTreeList.Columns.TreeListColumn Column {get;} public DevExpress.XtraTreeList.Nodes.TreeListNode Node {get;} public object Value {get;set;} }
  public delegate void GetNodeDisplayValueEventHandler(object sender, GetNodeDisplayValueEventArgs e);
  /// <summary>
  /// Nothing sets Column or Node, so they stay null in this stub, and its TreeList never raises a
  /// cell style event. In DevExpress the tree list fills both when it asks for a cell's style.
  /// </summary>
  public class GetCustomNodeCellStyleEventArgs : EventArgs { public AppearanceObject Appearance {get;} = new AppearanceObject(); public DevExpress.XtraTreeList.Columns.TreeListColumn Column {get;} public DevExpress.XtraTreeList.Nodes.TreeListNode Node {get;} }
  public delegate void GetCustomNodeCellStyleEventHandler(object sender, GetCustomNodeCellStyleEventArgs e);
}
namespace DevExpress.XtraTreeList.Nodes { public class TreeListNode { internal TreeListNode(int level, object record) { Level = level; Record = record; } internal object Record {get;} public int Level {get;} } }
namespace DevExpress.XtraTreeList.Columns {
  public class TreeListColumnCollection : CollectionBase { public TreeListColumn Add() { TreeListColumn column = new TreeListColumn(); List.Add(column); return column; } }
  public class TreeListOptionsColumn { public bool AllowEdit {get;set;} public bool AllowSize {get;set;} public bool FixedWidth {get;set;} }
  public class TreeListColumn { public AppearanceObject AppearanceCell {get;} = new AppearanceObject(); public string Caption {get;set;} public string FieldName {get;set;} public string Name {get;set;} public TreeListOptionsColumn OptionsColumn {get;} = new TreeListOptionsColumn(); public bool Visible {get;set;} public int Width {get;set;} } }
namespace DevExpress.XtraTab {
  /// <summary>Tab pages shown by a System.Windows.Forms tab control.</summary>
  public class XtraTabPageCollection : CollectionBase { private readonly TabControl tabs; internal XtraTabPageCollection(TabControl tabs) { this.tabs = tabs; } public void AddRange(XtraTabPage[] pages) { foreach (XtraTabPage page in pages) { List.Add(page); tabs.TabPages.Add(page); } } }
  public class XtraTabControl : Control, ISupportInitialize {
    void ISupportInitialize.BeginInit(){} void ISupportInitialize.EndInit(){}
    private readonly TabControl tabs = new TabControl { Dock = DockStyle.Fill };
    public XtraTabControl() { TabPages = new XtraTabPageCollection(tabs); Controls.Add(tabs); }
    public XtraTabPage SelectedTabPage { get { return (XtraTabPage)tabs.SelectedTab; } set { tabs.SelectedTab = value; } }
    public XtraTabPageCollection TabPages {get;}
  }
  public class XtraTabPage : TabPage { }
}
namespace DevExpress.XtraLayout { public class NamespaceAnchor {} }
namespace DevExpress.XtraLayout.Utils { public class NamespaceAnchor {} }
namespace DevExpress.XtraPrintingLinks { public class NamespaceAnchor {} }
namespace DevExpress.XtraRichEdit { public class NamespaceAnchor {} }
namespace DevExpress.Utils {
  public enum DefaultBoolean { True, False, Default }
  public class AppearanceOptions { public bool HighPriority {get;set;} public bool UseBackColor {get;set;} public bool UseBorderColor {get;set;} public bool UseFont {get;set;} public bool UseForeColor {get;set;} public bool UseImage {get;set;} public bool UseTextOptions {get;set;} }
  public class TextOptions { public HorzAlignment HAlignment {get;set;} }
  /// <summary>
  /// Setting a color, font or image here leaves Options as it was, unlike DevExpress, where setting
  /// such a property also turns on its matching Use option.
  /// </summary>
  public class AppearanceObject { public Color BackColor {get;set;} public Color ForeColor {get;set;} public Color BorderColor {get;set;} public Font Font {get;set;} = Control.DefaultFont; public Image Image {get;set;} public ContentAlignment ImageAlign {get;set;} public AppearanceOptions Options {get;} = new AppearanceOptions(); public TextOptions TextOptions {get;} = new TextOptions(); }
  public class SerializableAppearanceObject : AppearanceObject { }
  public class FormatInfo { public FormatType FormatType {get;set;} public string FormatString {get;set;} }
  public enum HorzAlignment { Default, Near, Center, Far }
  public enum VertAlignment { Default, Top, Center, Bottom }
  public enum FormatType { None, Numeric, DateTime, Custom }
  /// <summary>
  /// Rounded is only stored here and changes nothing, while DevExpress draws the controller's
  /// tooltips with rounded corners.
  /// </summary>
  public class ToolTipController : Component { public ToolTipController(){} public ToolTipController(IContainer c) { if (c != null) c.Add(this); } public bool Rounded {get;set;} }
  public class ImageCollection : Component { }
  public enum GroupElementLocation { Default, BeforeText, AfterText }
  public class SuperToolTip { }
  public enum ToolTipAnchor { Default, BottomRight, Cursor, Object }
  /// <summary>
  /// The key given is dropped in this stub, while DevExpress keeps it as the shortcut's Key.
  /// </summary>
  public class KeyShortcut { public KeyShortcut(Keys k){} }
  public class DXMouseEventArgs : MouseEventArgs { public DXMouseEventArgs(MouseButtons b,int c,int x,int y,int d):base(b,c,x,y,d){} public bool Handled {get;set;} }
}
namespace DevExpress.Utils.Drawing { public class GraphicsCache { private readonly Graphics graphics; public GraphicsCache(Graphics graphics) { this.graphics = graphics; } public void FillRectangle(Brush b, Rectangle r) { graphics.FillRectangle(b, r); } } }
namespace DevExpress.Utils.Menu { public class DXMenuItem { public string Caption {get;set;} public bool Visible {get;set;} = true; } public class DXMenuItemCollection : System.Collections.CollectionBase { public int Add(DXMenuItem item) { return List.Add(item); } } public class DXPopupMenu : DXMenuItem { public DXMenuItemCollection Items {get;} = new DXMenuItemCollection(); } }
namespace DevExpress.LookAndFeel { public class UserLookAndFeel { public string SkinName {get;set;} public bool UseDefaultLookAndFeel {get;set;} public bool UseWindowsXPTheme {get;set;} } public class DefaultLookAndFeel : Component { public DefaultLookAndFeel(){} public DefaultLookAndFeel(IContainer c) { if (c != null) c.Add(this); } public UserLookAndFeel LookAndFeel {get;} = new UserLookAndFeel(); } }
namespace DevExpress.Skins { public class NamespaceAnchor {} }
namespace DevExpress.Data {
  public class SelectionChangedEventArgs : EventArgs { public SelectionChangedEventArgs(CollectionChangeAction action) { Action = action; } public CollectionChangeAction Action {get;} }
  public delegate void SelectionChangedEventHandler(object sender, SelectionChangedEventArgs e);
}
namespace DevExpress.Data.Mask { public class NamespaceAnchor {} }
