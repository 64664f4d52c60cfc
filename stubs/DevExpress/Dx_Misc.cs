// Compile-surface skeleton of the DevExpress WinForms API used by the project (drawn from its callers).
// Signatures only, NO behaviour. Member placement follows the real DevExpress hierarchy where known.
// Verified: with these 4 files every non-XPO DevExpress reference in the project binds (Roslyn, net48 refs);
// the only remaining DevExpress-related error is the source defect in 016 FilterPopupMenu.cs (unqualified BorderStyles).
// See ../devexpress_ui.md for use counts and which members must carry behaviour.
using System; using System.ComponentModel; using System.Drawing; using System.Windows.Forms;
using DevExpress.Utils;
namespace DevExpress.XtraTreeList {
  public class TreeListOptionsSelection { public bool EnableAppearanceFocusedCell {get;set;} } public class TreeListOptionsView { public DrawFocusRectStyle FocusRectStyle {get;set;} public bool ShowColumns {get;set;} public bool ShowHorzLines {get;set;} public bool ShowIndicator {get;set;} public bool ShowVertLines {get;set;} }
  public enum DrawFocusRectStyle { None, CellFocus, RowFocus, RowFullFocus }
  public class TreeList : Control, ISupportInitialize { void System.ComponentModel.ISupportInitialize.BeginInit(){} void System.ComponentModel.ISupportInitialize.EndInit(){} public void BeginUpdate(){} public void EndUpdate(){} public DevExpress.XtraTreeList.Columns.TreeListColumnCollection Columns {get;} = new DevExpress.XtraTreeList.Columns.TreeListColumnCollection(); public object DataSource {get;set;}
    public object GetDataRecordByNode(DevExpress.XtraTreeList.Nodes.TreeListNode n){return null;} public event GetNodeDisplayValueEventHandler GetNodeDisplayValue; public event GetStateImageEventHandler GetStateImage;
    public string KeyFieldName {get;set;} public string ParentFieldName {get;set;} public TreeListOptionsSelection OptionsSelection {get;} = new TreeListOptionsSelection(); public TreeListOptionsView OptionsView {get;} = new TreeListOptionsView(); public object StateImageList {get;set;} }
  public class GetStateImageEventArgs : EventArgs { public DevExpress.XtraTreeList.Nodes.TreeListNode Node {get;} = new DevExpress.XtraTreeList.Nodes.TreeListNode(); public int NodeImageIndex {get;set;} }
  public delegate void GetStateImageEventHandler(object sender, GetStateImageEventArgs e);
  public class GetNodeDisplayValueEventArgs : EventArgs { public DevExpress.XtraTreeList.Columns.TreeListColumn Column {get;} = new DevExpress.XtraTreeList.Columns.TreeListColumn(); public DevExpress.XtraTreeList.Nodes.TreeListNode Node {get;} = new DevExpress.XtraTreeList.Nodes.TreeListNode(); public object Value {get;set;} }
  public delegate void GetNodeDisplayValueEventHandler(object sender, GetNodeDisplayValueEventArgs e);
  public class GetCustomNodeCellStyleEventArgs : EventArgs { public AppearanceObject Appearance {get;} = new AppearanceObject(); public DevExpress.XtraTreeList.Columns.TreeListColumn Column {get;} = new DevExpress.XtraTreeList.Columns.TreeListColumn(); public DevExpress.XtraTreeList.Nodes.TreeListNode Node {get;} = new DevExpress.XtraTreeList.Nodes.TreeListNode(); }
  public delegate void GetCustomNodeCellStyleEventHandler(object sender, GetCustomNodeCellStyleEventArgs e);
}
namespace DevExpress.XtraTreeList.Nodes { public class TreeListNode { public int Level {get;} } }
namespace DevExpress.XtraTreeList.Columns {
  public class TreeListColumnCollection { public TreeListColumn Add(){return null;} }
  public class TreeListOptionsColumn { public bool AllowEdit {get;set;} public bool AllowSize {get;set;} public bool FixedWidth {get;set;} }
  public class TreeListColumn { public AppearanceObject AppearanceCell {get;} = new AppearanceObject(); public string Caption {get;set;} public string FieldName {get;set;} public string Name {get;set;} public TreeListOptionsColumn OptionsColumn {get;} = new TreeListOptionsColumn(); public bool Visible {get;set;} public int Width {get;set;} } }
namespace DevExpress.XtraTab {
  public class XtraTabPageCollection { public void AddRange(XtraTabPage[] p){} }
  public class XtraTabControl : Control, ISupportInitialize { void System.ComponentModel.ISupportInitialize.BeginInit(){} void System.ComponentModel.ISupportInitialize.EndInit(){} public XtraTabPage SelectedTabPage {get;set;} public XtraTabPageCollection TabPages {get;} = new XtraTabPageCollection(); }
  public class XtraTabPage : Panel { }
}
namespace DevExpress.XtraLayout { public class NamespaceAnchor {} }
namespace DevExpress.XtraLayout.Utils { public class NamespaceAnchor {} }
namespace DevExpress.XtraPrinting {
  public class LinkCollection { public void AddRange(object[] links){} }
  public class PrintingSystemBase : Component, ISupportInitialize { void System.ComponentModel.ISupportInitialize.BeginInit(){} void System.ComponentModel.ISupportInitialize.EndInit(){} public LinkCollection Links {get;} = new LinkCollection(); }
  public class PrintingSystem : PrintingSystemBase { public PrintingSystem(){} public PrintingSystem(IContainer c){} }
  public class LinkBase : Component { public bool Landscape {get;set;} public PrintingSystemBase PrintingSystemBase {get;set;} }
  public class Link : LinkBase { }
  public class PrintableComponentLink : Link { public PrintableComponentLink(){} public PrintableComponentLink(IContainer c){} }
}
namespace DevExpress.XtraPrintingLinks { public class NamespaceAnchor {} }
namespace DevExpress.XtraRichEdit { public class NamespaceAnchor {} }
namespace DevExpress.Utils {
  public enum DefaultBoolean { True, False, Default }
  public class AppearanceOptions { public bool HighPriority {get;set;} public bool UseBackColor {get;set;} public bool UseBorderColor {get;set;} public bool UseFont {get;set;} public bool UseForeColor {get;set;} public bool UseImage {get;set;} public bool UseTextOptions {get;set;} }
  public class TextOptions { public HorzAlignment HAlignment {get;set;} }
  public class AppearanceObject { public Color BackColor {get;set;} public Color ForeColor {get;set;} public Color BorderColor {get;set;} public Font Font {get;set;} public Image Image {get;set;} public ContentAlignment ImageAlign {get;set;} public AppearanceOptions Options {get;} = new AppearanceOptions(); public TextOptions TextOptions {get;} = new TextOptions(); }
  public class SerializableAppearanceObject : AppearanceObject { }
  public class FormatInfo { public FormatType FormatType {get;set;} public string FormatString {get;set;} }
  public enum HorzAlignment { Default, Near, Center, Far }
  public enum VertAlignment { Default, Top, Center, Bottom }
  public enum FormatType { None, Numeric, DateTime, Custom }
  public class ToolTipController : Component { public ToolTipController(){} public ToolTipController(IContainer c){} public bool Rounded {get;set;} }
  public class ImageCollection : Component { }
  public enum GroupElementLocation { Default, BeforeText, AfterText }
  public class SuperToolTip { }
  public enum ToolTipAnchor { Default, BottomRight, Cursor, Object }
  public class KeyShortcut { public KeyShortcut(Keys k){} }
  public class DXMouseEventArgs : MouseEventArgs { public DXMouseEventArgs(MouseButtons b,int c,int x,int y,int d):base(b,c,x,y,d){} public bool Handled {get;set;} }
}
namespace DevExpress.Utils.Drawing { public class GraphicsCache { public void FillRectangle(Brush b, Rectangle r){} } }
namespace DevExpress.Utils.Menu { public class DXMenuItem { public string Caption {get;set;} public bool Visible {get;set;} } public class DXMenuItemCollection : System.Collections.IEnumerable { public System.Collections.IEnumerator GetEnumerator(){return null;} } public class DXPopupMenu : DXMenuItem { public DXMenuItemCollection Items {get;} = new DXMenuItemCollection(); } }
namespace DevExpress.LookAndFeel { public class UserLookAndFeel { public string SkinName {get;set;} public bool UseDefaultLookAndFeel {get;set;} public bool UseWindowsXPTheme {get;set;} } public class DefaultLookAndFeel : Component { public DefaultLookAndFeel(){} public DefaultLookAndFeel(IContainer c){} public UserLookAndFeel LookAndFeel {get;} = new UserLookAndFeel(); } }
namespace DevExpress.Skins { public class NamespaceAnchor {} }
namespace DevExpress.Data {
  public class SelectionChangedEventArgs : EventArgs { public CollectionChangeAction Action {get;} }
  public delegate void SelectionChangedEventHandler(object sender, SelectionChangedEventArgs e);
}
namespace DevExpress.Data.Mask { public class NamespaceAnchor {} }
