// Compile-surface skeleton of the DevExpress WinForms API used by the project (drawn from its callers).
// Signatures only, NO behaviour. Member placement follows the real DevExpress hierarchy where known.
// Verified: with these 4 files every non-XPO DevExpress reference in the project binds (Roslyn, net48 refs);
// the only remaining DevExpress-related error is the source defect in 016 FilterPopupMenu.cs (unqualified BorderStyles).
// See ../devexpress_ui.md for use counts and which members must carry behaviour.
using System; using System.ComponentModel; using System.Drawing; using System.Windows.Forms;
using DevExpress.Utils;
namespace DevExpress.XtraBars {
  public class BarItemImageOptions { public int ImageIndex {get;set;} public int LargeImageIndex {get;set;} }
  public class BarItem : Component { public int Id {get;set;} public string Name {get;set;} public string Caption {get;set;} public object Tag {get;set;}
    public BarItemImageOptions ImageOptions {get;} = new BarItemImageOptions(); public BarShortcut ItemShortcut {get;set;} public BarItemVisibility Visibility {get;set;}
    public event ItemClickEventHandler ItemClick; public DevExpress.XtraBars.Ribbon.RibbonItemStyles RibbonStyle {get;set;} }
  public class BarBaseButtonItem : BarItem { public bool AllowAllUp {get;set;} public int GroupIndex {get;set;} }
  public class BarButtonItem : BarBaseButtonItem { public BarButtonStyle ButtonStyle {get;set;} public PopupControl DropDownControl {get;set;} }
  public class BarCheckItem : BarBaseButtonItem { public DefaultBoolean CloseSubMenuOnClickMode {get;set;} }
  public class BarLinkContainerItem : BarItem { public LinksInfo LinksPersistInfo {get;} = new LinksInfo(); }
  public class BarSubItem : BarLinkContainerItem { public string MenuCaption {get;set;} public bool ShowMenuCaption {get;set;} }
  public class BarEditItem : BarItem { public BarItemLinkAlignment Alignment {get;set;} public DevExpress.XtraEditors.Repository.RepositoryItem Edit {get;set;} public int EditHeight {get;set;} public object EditValue {get;set;} }
  public class RibbonGalleryBarItem : BarItem { public DevExpress.XtraBars.Ribbon.RibbonGalleryBarItemGallery Gallery {get;} = new DevExpress.XtraBars.Ribbon.RibbonGalleryBarItemGallery(); public void BeginUpdate(){} public void EndUpdate(){}
    public event DevExpress.XtraBars.Ribbon.GalleryItemClickEventHandler GalleryItemClick; public void MakeVisible(DevExpress.XtraBars.Ribbon.GalleryItem item){} }
  public class PopupControl : Component, ISupportInitialize { void System.ComponentModel.ISupportInitialize.BeginInit(){} void System.ComponentModel.ISupportInitialize.EndInit(){} }
  public class PopupMenuBase : PopupControl { public string Name {get;set;} public DevExpress.XtraBars.Ribbon.RibbonControl Ribbon {get;set;} public BarItemLinkCollection ItemLinks {get;} = new BarItemLinkCollection();
    public void ShowPopup(Point p){} public void HidePopup(){} public event CancelEventHandler BeforePopup; public BarItemLink AddItem(BarItem item){return null;} }
  public class PopupMenu : PopupMenuBase { public PopupMenu(){} public PopupMenu(IContainer c){} }
  public class BarItemLink { }
  public class BarItemLinkCollection { public BarItemLink Add(BarItem item){return null;} public BarItemLink Add(BarItem item, bool beginGroup){return null;} public BarItemLink Add(BarItem item, string keyTip){return null;} public void Clear(){} }
  public class LinksInfo { public void AddRange(LinkPersistInfo[] items){} }
  public class PopupControlContainer : Control, ISupportInitialize { void System.ComponentModel.ISupportInitialize.BeginInit(){} void System.ComponentModel.ISupportInitialize.EndInit(){} public PopupControlContainer(IContainer c){} public PopupControlContainer(){} public DevExpress.XtraBars.Ribbon.RibbonControl Ribbon {get;set;} public DevExpress.XtraEditors.Controls.BorderStyles BorderStyle {get;set;} public AppearanceObject Appearance {get;} = new AppearanceObject(); }
  public class BarAndDockingController : Component, ISupportInitialize { void System.ComponentModel.ISupportInitialize.BeginInit(){} void System.ComponentModel.ISupportInitialize.EndInit(){} public BarAndDockingController(IContainer c){} public BarAndDockingController(){} public BarPropertiesBar PropertiesBar {get;} = new BarPropertiesBar(); }
  public class BarPropertiesBar { public bool AllowLinkLighting {get;set;} }
  public class LinkPersistInfo { public LinkPersistInfo(BarItem item){} public LinkPersistInfo(BarItem item, bool beginGroup){} }
  public class BarShortcut { public BarShortcut(Keys k){} public string DisplayString {get;set;} }
  public class ItemClickEventArgs : EventArgs { public BarItem Item {get;} = new BarItem(); }
  public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);
  public enum BarItemVisibility { Always, Never, OnlyInCustomizing, OnlyInRuntime }
  public enum BarButtonStyle { Default, DropDown, Check, CheckDropDown }
  public enum MenuDrawMode { Default, LargeImagesText, SmallImagesText, LargeImagesTextDescription }
  public enum BarItemLinkAlignment { Default, Left, Right }
}
namespace DevExpress.XtraBars.Ribbon {
  using DevExpress.XtraBars;
  public class RibbonForm : Form { public DefaultBoolean AllowFormGlass {get;set;} public FormIconOptions IconOptions {get;} = new FormIconOptions(); public RibbonControl Ribbon {get;set;} public RibbonStatusBar StatusBar {get;set;} }
  public class FormIconOptions { public Icon Icon {get;set;} }
  public class RibbonControl : Control, ISupportInitialize { void System.ComponentModel.ISupportInitialize.BeginInit(){} void System.ComponentModel.ISupportInitialize.EndInit(){} public PopupControl ApplicationButtonDropDownControl {get;set;} public RibbonApplicationButtonImageOptions ApplicationButtonImageOptions {get;} = new RibbonApplicationButtonImageOptions(); public string ApplicationButtonKeyTip {get;set;}
    public string ApplicationCaption {get;set;} public string ApplicationDocumentCaption {get;set;} public BarAndDockingController Controller {get;set;} public BarItem ExpandCollapseItem {get;} = new BarItem();
    public object Images {get;set;} public object LargeImages {get;set;} public RibbonBarItems Items {get;} = new RibbonBarItems(); public VertAlignment ItemsVertAlign {get;set;} public int MaxItemId {get;set;}
    public BarItemLinkCollection PageHeaderItemLinks {get;} = new BarItemLinkCollection(); public RibbonPageCollection Pages {get;} = new RibbonPageCollection(); public BarItemLinkCollection QuickToolbarItemLinks {get;} = new BarItemLinkCollection();
    public DevExpress.XtraEditors.Repository.RepositoryItemCollection RepositoryItems {get;} = new DevExpress.XtraEditors.Repository.RepositoryItemCollection(); public RibbonPage SelectedPage {get;set;} public event EventHandler SelectedPageChanged; public event RibbonCustomizationMenuEventHandler ShowCustomizationMenu;
    public bool ShowToolbarCustomizeItem {get;set;} public RibbonStatusBar StatusBar {get;set;} public ToolTipController ToolTipController {get;set;} public RibbonQuickAccessToolbar Toolbar {get;} = new RibbonQuickAccessToolbar();
    public DefaultBoolean TransparentEditorsMode {get;set;} }
  public class AppMenuFileLabel : UserControl { public string Caption {get;set;} public bool AutoHeight {get;set;} }
  public class RibbonBarItems { public void AddRange(BarItem[] items){} }
  public class RibbonApplicationButtonImageOptions { public Image Image {get;set;} }
  public class MenuAppearance { public StateAppearances AppearanceMenu {get;} = new StateAppearances(); public AppearanceObject MenuBar {get;} = new AppearanceObject(); }
  public class StateAppearances { public AppearanceObject Normal {get;} = new AppearanceObject(); }
  public class GalleryAppearances { public StateAppearances ItemCaptionAppearance {get;} = new StateAppearances(); }
  public class RibbonPageCollection { public void AddRange(RibbonPage[] p){} }
  public class RibbonQuickAccessToolbar { public bool ShowCustomizeItem {get;set;} }
  public class RibbonPage : Component { public string Name {get;set;} public RibbonPageGroupCollection Groups {get;} = new RibbonPageGroupCollection(); }
  public class RibbonPageGroupCollection { public void AddRange(RibbonPageGroup[] p){} }
  public class RibbonPageGroup : Component { public string Name {get;set;} public bool AllowTextClipping {get;set;} public DefaultBoolean CaptionButtonVisible {get;set;} public BarItemLinkCollection ItemLinks {get;} = new BarItemLinkCollection(); public bool Visible {get;set;} }
  public class RibbonStatusBar : Control { public BarItemLinkCollection ItemLinks {get;} = new BarItemLinkCollection(); public RibbonControl Ribbon {get;set;} }
  public class ApplicationMenu : PopupMenu { public ApplicationMenu(IContainer c){} public PopupControlContainer BottomPaneControlContainer {get;set;} public PopupControlContainer RightPaneControlContainer {get;set;} public bool ShowRightPane {get;set;} public MenuAppearance MenuAppearance {get;} = new MenuAppearance(); }
  public class GalleryDropDown : PopupMenu { public GalleryDropDown(IContainer c){} public InDropDownGallery Gallery {get;} = new InDropDownGallery(); public event GalleryItemClickEventHandler GalleryItemClick; public MenuDrawMode MenuDrawMode {get;set;} }
  public class BaseGallery { public GalleryItemGroupCollection Groups {get;} = new GalleryItemGroupCollection(); public int ColumnCount {get;set;} public bool ShowItemText {get;set;} public bool ShowGroupCaption {get;set;} public bool AllowFilter {get;set;}
    public GalleryAppearances Appearance {get;} = new GalleryAppearances(); public Size ImageSize {get;set;} public int MinimumColumnCount {get;set;} public event GalleryItemCustomDrawEventHandler CustomDrawItemImage; }
  public class RibbonGalleryBarItemGallery : BaseGallery { public void RefreshGallery(){} }
  public class InDropDownGallery : BaseGallery { public void MakeVisible(GalleryItem item){} }
  public class GalleryItemGroupCollection { public int Add(GalleryItemGroup g){return 0;} public void AddRange(GalleryItemGroup[] g){} public void Clear(){} public GalleryItemGroup this[int i] {get{return null;}} }
  public class GalleryItemGroup { public string Caption {get;set;} public GalleryItemCollection Items {get;} = new GalleryItemCollection(); }
  public class GalleryItemCollection : System.Collections.IEnumerable { public System.Collections.IEnumerator GetEnumerator(){return null;} public int Add(GalleryItem i){return 0;} public void Remove(GalleryItem i){} public void Clear(){} }
  public class GalleryItem { public string Caption {get;set;} public bool Checked {get;set;} public string Hint {get;set;} public Image Image {get;set;} public object Tag {get;set;} }
  public class GalleryItemClickEventArgs : EventArgs { public GalleryItem Item {get;} = new GalleryItem(); }
  public delegate void GalleryItemClickEventHandler(object sender, GalleryItemClickEventArgs e);
  public class GalleryItemCustomDrawEventArgs : EventArgs { public Rectangle Bounds {get;} public DevExpress.Utils.Drawing.GraphicsCache Cache {get;} = new DevExpress.Utils.Drawing.GraphicsCache(); public bool Handled {get;set;} public GalleryItem Item {get;} = new GalleryItem(); }
  public delegate void GalleryItemCustomDrawEventHandler(object sender, GalleryItemCustomDrawEventArgs e);
  public class RibbonCustomizationMenuEventArgs : EventArgs { public DevExpress.XtraBars.Ribbon.ViewInfo.RibbonHitInfo HitInfo {get;} = new DevExpress.XtraBars.Ribbon.ViewInfo.RibbonHitInfo(); public bool ShowCustomizationMenu {get;set;} }
  public delegate void RibbonCustomizationMenuEventHandler(object sender, RibbonCustomizationMenuEventArgs e);
  [Flags] public enum RibbonItemStyles { Default = 0, Large = 1, SmallWithText = 2, SmallWithoutText = 4, All = 7 }
}
namespace DevExpress.XtraBars.Ribbon.Gallery { public class NamespaceAnchor {} }
namespace DevExpress.XtraBars.Ribbon.ViewInfo { public class RibbonHitInfo { public DevExpress.XtraBars.Ribbon.GalleryItem GalleryItem {get;} = new DevExpress.XtraBars.Ribbon.GalleryItem(); public Point HitPoint {get;} public bool InGallery {get;} public DevExpress.XtraBars.Ribbon.RibbonPageGroup PageGroup {get;} = new DevExpress.XtraBars.Ribbon.RibbonPageGroup(); } }
namespace DevExpress.XtraBars.Docking {
  public class DockManager : Component, ISupportInitialize { void System.ComponentModel.ISupportInitialize.BeginInit(){} void System.ComponentModel.ISupportInitialize.EndInit(){} public DockManager(IContainer c){} public DockManager(){} public DevExpress.XtraBars.BarAndDockingController Controller {get;set;} public ContainerControl Form {get;set;} public void RestoreLayoutFromXml(string f){} public void SaveLayoutToXml(string f){}
    public DockPanelCollection RootPanels {get;} = new DockPanelCollection(); public DockManagerSerializationOptions SerializationOptions {get;} = new DockManagerSerializationOptions(); public System.Collections.Specialized.StringCollection TopZIndexControls {get;} = new System.Collections.Specialized.StringCollection(); }
  public class DockPanel : Control { public new DockingStyle Dock {get;set;} public Size FloatSize {get;set;} public Guid ID {get;set;} public DockPanelOptions Options {get;} = new DockPanelOptions(); public Size OriginalSize {get;set;} }
  public class ControlContainer : Control { }
  public class DockPanelCollection { public void AddRange(DockPanel[] p){} }
  public class DockManagerSerializationOptions { public bool RestoreDockPanelsText {get;set;} }
  public class DockPanelOptions { public bool AllowDockFill {get;set;} public bool AllowFloating {get;set;} public bool ShowCloseButton {get;set;} }
  public enum DockingStyle { Float, Top, Bottom, Left, Right, Fill }
}
