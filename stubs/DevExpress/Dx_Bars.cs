// Stand-in for the DevExpress XtraBars (bar items, popup menus, Ribbon, galleries, docking), which
// no registry serves, on plain System.Windows.Forms tool strips. An item may be linked into many
// containers; each link shows it as a tool strip item that raises the item's ItemClick. Only the
// members ServiceTool uses are here.
using System; using System.Collections; using System.Collections.Generic; using System.ComponentModel; using System.Drawing; using System.IO; using System.Linq; using System.Windows.Forms; using System.Xml.Linq;
using DevExpress.Utils;
namespace DevExpress.XtraBars {
  public class BarItemImageOptions { public int ImageIndex {get;set;} public int LargeImageIndex {get;set;} }
  /// <summary>
  /// A command shown by its links. Caption, visibility and the enabled state reach every link;
  /// clicking any link raises ItemClick.
  /// </summary>
  public class BarItem : Component {
    private readonly List<ToolStripItem> views = new List<ToolStripItem>();
    private string caption; private BarItemVisibility visibility; private bool enabled = true;
    public int Id {get;set;} public string Name {get;set;} public object Tag {get;set;}
    public string Caption { get { return caption; } set { caption = value; Update(); } }
    public BarItemVisibility Visibility { get { return visibility; } set { visibility = value; Update(); } }
    public bool Enabled { get { return enabled; } set { enabled = value; Update(); } }
    public BarItemImageOptions ImageOptions {get;} = new BarItemImageOptions(); public BarShortcut ItemShortcut {get;set;}
    public DevExpress.XtraBars.Ribbon.RibbonItemStyles RibbonStyle {get;set;}
    public event ItemClickEventHandler ItemClick;
    public void PerformClick() { OnClick(); }
    protected virtual void OnClick() { if (ItemClick != null) ItemClick(this, new ItemClickEventArgs(this)); }
    internal ToolStripItem CreateView() { ToolStripItem view = NewView(); views.Add(view); Show(view); return view; }
    protected virtual ToolStripItem NewView() { ToolStripItem view = new ToolStripButton(); view.Click += (s, e) => OnClick(); return view; }
    protected void Update() { foreach (ToolStripItem view in views) Show(view); }
    /// <summary>
    /// Only Never hides a view here, so an item set to OnlyInCustomizing stays shown at run time,
    /// whereas DevExpress shows such an item only while the bars are being customised.
    /// </summary>
    protected virtual void Show(ToolStripItem view) { view.Text = caption; view.Visible = visibility != BarItemVisibility.Never; view.Enabled = enabled; }
    protected IEnumerable<ToolStripItem> Views { get { return views; } }
  }
  public class BarBaseButtonItem : BarItem {
    private bool down;
    public bool AllowAllUp {get;set;} public int GroupIndex {get;set;}
    /// <summary>A checked button; in a group only one is down at a time.</summary>
    public bool Down { get { return down; } set { down = value; Update(); } }
    protected override void Show(ToolStripItem view) { base.Show(view); ToolStripButton button = view as ToolStripButton; if (button != null) button.Checked = down; }
  }
  public class BarButtonItem : BarBaseButtonItem {
    private static readonly List<BarButtonItem> checkItems = new List<BarButtonItem>();
    public BarButtonStyle ButtonStyle {get;set;} public PopupControl DropDownControl {get;set;}
    protected override ToolStripItem NewView() {
      // A CheckDropDown item gets a plain button here, and OnClick toggles Down only for Check, so
      // it neither stays down nor drops anything down, unlike DevExpress, where it is a check
      // button with a drop-down arrow.
      if (ButtonStyle != BarButtonStyle.DropDown) return base.NewView();
      // The button raises ItemClick; its arrow drops the control down, once the click is over (it
      // closes a menu the button stands in). Mono mistakes the arrow's place in a menu, so the
      // point's X (in the owner's space, as Mono gives it) tells them apart.
      ToolStripSplitButton button = new ToolStripSplitButton();
      button.MouseUp += (s, e) => {
        if (e.Button != MouseButtons.Left) return; if (e.X < button.ButtonBounds.Right) { OnClick(); return; }
        PopupMenuBase menu = DropDownControl as PopupMenuBase; Point at = button.Owner.PointToScreen(new Point(button.Bounds.Left, button.Bounds.Bottom));
        if (menu != null) button.Owner.BeginInvoke((Action)(() => menu.ShowPopup(at)));
      };
      return button;
    }
    protected override void OnClick() {
      if (ButtonStyle == BarButtonStyle.Check) {
        if (GroupIndex != 0) { if (!Down) { foreach (BarButtonItem other in checkItems.Where(o => o != this && o.GroupIndex == GroupIndex && o.Site == Site)) other.Down = false; Down = true; } else if (AllowAllUp) Down = false; }
        else Down = !Down;
      }
      base.OnClick();
    }
    protected override void Show(ToolStripItem view) { base.Show(view); if (ButtonStyle == BarButtonStyle.Check && !checkItems.Contains(this)) checkItems.Add(this); }
  }
  public class BarCheckItem : BarBaseButtonItem {
    public DefaultBoolean CloseSubMenuOnClickMode {get;set;}
    public bool Checked { get { return Down; } set { Down = value; } }
    protected override void OnClick() { Down = !Down; base.OnClick(); }
  }
  public class BarLinkContainerItem : BarItem { public LinksInfo LinksPersistInfo {get;} = new LinksInfo(); }
  /// <summary>A menu of the items its persist info names.</summary>
  public class BarSubItem : BarLinkContainerItem {
    public string MenuCaption {get;set;} public bool ShowMenuCaption {get;set;}
    protected override ToolStripItem NewView() {
      ToolStripDropDownButton button = new ToolStripDropDownButton();
      // The menu is filled from LinksPersistInfo once, when the view is made, so links added
      // afterwards never reach a view that already exists, whereas a DevExpress sub item keeps its
      // menu in step with its links.
      foreach (LinkPersistInfo info in LinksPersistInfo) { if (info.BeginGroup) button.DropDownItems.Add(new ToolStripSeparator()); button.DropDownItems.Add(info.Item.CreateView()); }
      return button;
    }
  }
  /// <summary>An editor in a bar: a combo box, a check box or a progress bar, as its Edit says.</summary>
  public class BarEditItem : BarItem {
    private object editValue;
    public BarItemLinkAlignment Alignment {get;set;} public DevExpress.XtraEditors.Repository.RepositoryItem Edit {get;set;} public int EditHeight {get;set;}
    public event EventHandler EditValueChanged;
    public object EditValue { get { return editValue; } set { if (Equals(editValue, value)) return; editValue = value; Update(); if (EditValueChanged != null) EditValueChanged(this, EventArgs.Empty); if (Edit != null) Edit.RaiseEditValueChanged(this); } }
    protected override ToolStripItem NewView() {
      var combo = Edit as DevExpress.XtraEditors.Repository.RepositoryItemComboBox;
      if (combo != null) { ToolStripComboBox box = new ToolStripComboBox { DropDownStyle = ComboBoxStyle.DropDownList }; box.DropDown += (s, e) => { box.Items.Clear(); foreach (object item in combo.Items) box.Items.Add(item); }; box.SelectedIndexChanged += (s, e) => EditValue = box.SelectedItem; return box; }
      if (Edit is DevExpress.XtraEditors.Repository.RepositoryItemProgressBar) return new ToolStripProgressBar();
      if (Edit is DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit) { CheckBox check = new CheckBox { BackColor = Color.Transparent, AutoSize = true }; check.ParentChanged += (s, e) => check.Size = check.PreferredSize; check.CheckedChanged += (s, e) => EditValue = check.Checked; return new ToolStripControlHost(check); }
      return new ToolStripLabel();
    }
    protected override void Show(ToolStripItem view) {
      base.Show(view);
      ToolStripComboBox box = view as ToolStripComboBox; if (box != null) { if (editValue != null && !box.Items.Contains(editValue)) box.Items.Add(editValue); box.SelectedItem = editValue; box.ToolTipText = Caption; }
      // The range is fixed at 0 to 100 here, whatever the repository item says; a value of 250,
      // for example, shows as a full bar.
      ToolStripProgressBar bar = view as ToolStripProgressBar; if (bar != null) bar.Value = Math.Max(0, Math.Min(100, Convert.ToInt32(editValue ?? 0)));
      ToolStripControlHost host = view as ToolStripControlHost; CheckBox check = host == null ? null : host.Control as CheckBox; if (check != null) { check.Text = Caption; check.Checked = editValue is bool && (bool)editValue; }
    }
  }
  /// <summary>A gallery in the ribbon, shown as a drop-down of its items; picking one raises GalleryItemClick.</summary>
  public class RibbonGalleryBarItem : BarItem {
    public DevExpress.XtraBars.Ribbon.RibbonGalleryBarItemGallery Gallery {get;} = new DevExpress.XtraBars.Ribbon.RibbonGalleryBarItemGallery();
    public event DevExpress.XtraBars.Ribbon.GalleryItemClickEventHandler GalleryItemClick;
    /// <summary>
    /// All three do nothing here. DevExpress holds back gallery repaints between BeginUpdate and
    /// EndUpdate and scrolls the gallery to bring the item into view with MakeVisible.
    /// </summary>
    public void BeginUpdate(){} public void EndUpdate(){} public void MakeVisible(DevExpress.XtraBars.Ribbon.GalleryItem item){}
    protected override ToolStripItem NewView() {
      ToolStripDropDownButton button = new ToolStripDropDownButton();
      button.DropDownOpening += (s, e) => Gallery.Fill(button.DropDownItems, item => { if (GalleryItemClick != null) GalleryItemClick(this, new DevExpress.XtraBars.Ribbon.GalleryItemClickEventArgs(item)); }, (item, at) => Gallery.RaiseRightClick(item, button, at));
      button.DropDownItems.Add(new ToolStripMenuItem());
      return button;
    }
  }
  public class PopupControl : Component, ISupportInitialize { void ISupportInitialize.BeginInit(){} void ISupportInitialize.EndInit(){} }
  /// <summary>A context menu of item links, raising BeforePopup before it shows.</summary>
  public class PopupMenuBase : PopupControl {
    protected readonly ContextMenuStrip Strip = new ContextMenuStrip();
    public string Name {get;set;} public DevExpress.XtraBars.Ribbon.RibbonControl Ribbon {get;set;} public BarItemLinkCollection ItemLinks {get;} = new BarItemLinkCollection();
    public event CancelEventHandler BeforePopup;
    public void ShowPopup(Point p) {
      CancelEventArgs e = new CancelEventArgs(); if (BeforePopup != null) BeforePopup(this, e); if (e.Cancel) return;
      Strip.Items.Clear(); Fill(Strip.Items); Strip.Show(p);
    }
    protected virtual void Fill(ToolStripItemCollection items) { ItemLinks.Fill(items); }
    public void HidePopup() { Strip.Close(); }
    public BarItemLink AddItem(BarItem item) { return ItemLinks.Add(item); }
    protected override void Dispose(bool disposing) { if (disposing) Strip.Dispose(); base.Dispose(disposing); }
  }
  public class PopupMenu : PopupMenuBase { public PopupMenu(){} public PopupMenu(IContainer c) { if (c != null) c.Add(this); } }
  public class BarItemLink { internal BarItemLink(BarItem item, bool beginGroup) { Item = item; BeginGroup = beginGroup; } public BarItem Item {get;} public bool BeginGroup {get;} }
  public class BarItemLinkCollection : CollectionBase {
    internal event EventHandler Changed;
    public BarItemLink Add(BarItem item) { return Add(item, false); }
    public BarItemLink Add(BarItem item, bool beginGroup) { BarItemLink link = new BarItemLink(item, beginGroup); List.Add(link); return link; }
    /// <summary>
    /// The key tip is dropped here, and the link is added without a group break, while DevExpress
    /// gives the new link that key tip for keyboard access.
    /// </summary>
    public BarItemLink Add(BarItem item, string keyTip) { return Add(item, false); }
    protected override void OnInsertComplete(int index, object value) { if (Changed != null) Changed(this, EventArgs.Empty); }
    protected override void OnClearComplete() { if (Changed != null) Changed(this, EventArgs.Empty); }
    internal void Fill(ToolStripItemCollection items) { foreach (BarItemLink link in InnerList) { if (link.BeginGroup && items.Count > 0) items.Add(new ToolStripSeparator()); items.Add(link.Item.CreateView()); } }
  }
  public class LinksInfo : CollectionBase { public void AddRange(LinkPersistInfo[] items) { foreach (LinkPersistInfo i in items) List.Add(i); } }
  public class PopupControlContainer : Panel, ISupportInitialize { void ISupportInitialize.BeginInit(){} void ISupportInitialize.EndInit(){} public PopupControlContainer(IContainer c) : this() {} public PopupControlContainer() { Visible = false; } public DevExpress.XtraBars.Ribbon.RibbonControl Ribbon {get;set;} public new DevExpress.XtraEditors.Controls.BorderStyles BorderStyle {get;set;} public AppearanceObject Appearance {get;} = new AppearanceObject(); }
  public class BarAndDockingController : Component, ISupportInitialize { void ISupportInitialize.BeginInit(){} void ISupportInitialize.EndInit(){} public BarAndDockingController(IContainer c){} public BarAndDockingController(){} public BarPropertiesBar PropertiesBar {get;} = new BarPropertiesBar(); }
  public class BarPropertiesBar { public bool AllowLinkLighting {get;set;} }
  public class LinkPersistInfo { public LinkPersistInfo(BarItem item) : this(item, false) {} public LinkPersistInfo(BarItem item, bool beginGroup) { Item = item; BeginGroup = beginGroup; } internal BarItem Item {get;} internal bool BeginGroup {get;} }
  public class BarShortcut { public BarShortcut(Keys k){ Key = k; } internal Keys Key {get;} public string DisplayString {get;set;} }
  public class ItemClickEventArgs : EventArgs { public ItemClickEventArgs(BarItem item) { Item = item; } public BarItem Item {get;} }
  public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);
  public enum BarItemVisibility { Always, Never, OnlyInCustomizing, OnlyInRuntime }
  public enum BarButtonStyle { Default, DropDown, Check, CheckDropDown }
  public enum MenuDrawMode { Default, LargeImagesText, SmallImagesText, LargeImagesTextDescription }
  public enum BarItemLinkAlignment { Default, Left, Right }
}
namespace DevExpress.XtraBars.Ribbon {
  using DevExpress.XtraBars;
  /// <summary>A form with a ribbon. Mono's X11 driver never raises ResizeEnd: here a move or resize of the shown form raises it once the form has rested.</summary>
  public class RibbonForm : Form {
    private readonly Timer rest = new Timer { Interval = 500 };
    public RibbonForm() { rest.Tick += (s, e) => { rest.Stop(); OnResizeEnd(EventArgs.Empty); }; }
    public DefaultBoolean AllowFormGlass {get;set;} public FormIconOptions IconOptions {get;} = new FormIconOptions(); public RibbonControl Ribbon {get;set;} public RibbonStatusBar StatusBar {get;set;}
    protected override void OnMove(EventArgs e) { base.OnMove(e); Moved(); }
    protected override void OnSizeChanged(EventArgs e) { base.OnSizeChanged(e); Moved(); }
    private void Moved() { if (Visible && IsHandleCreated) { rest.Stop(); rest.Start(); } }
    protected override void Dispose(bool disposing) { if (disposing) rest.Dispose(); base.Dispose(disposing); }
  }
  public class FormIconOptions { public Icon Icon {get;set;} }
  /// <summary>
  /// The ribbon: a strip of page tabs (with the application menu, the page header items and the
  /// quick access items) over a strip that shows the groups of the selected page.
  /// </summary>
  public class RibbonControl : Control, ISupportInitialize {
    void ISupportInitialize.BeginInit(){} void ISupportInitialize.EndInit(){ Build(); }
    private readonly ToolStrip header = new ToolStrip { Dock = DockStyle.Top, GripStyle = ToolStripGripStyle.Hidden };
    private readonly ToolStrip body = new ToolStrip { Dock = DockStyle.Fill, GripStyle = ToolStripGripStyle.Hidden, AutoSize = false, LayoutStyle = ToolStripLayoutStyle.Flow };
    private const int DesignedHeight = 90;
    private RibbonPage selectedPage; private string applicationCaption, documentCaption;
    public RibbonControl() { Dock = DockStyle.Top; Height = DesignedHeight; Controls.Add(body); Controls.Add(header); Pages.Changed += (s, e) => Build(); PageHeaderItemLinks.Changed += (s, e) => Build(); QuickToolbarItemLinks.Changed += (s, e) => Build(); }
    public PopupControl ApplicationButtonDropDownControl {get;set;} public RibbonApplicationButtonImageOptions ApplicationButtonImageOptions {get;} = new RibbonApplicationButtonImageOptions(); public string ApplicationButtonKeyTip {get;set;}
    public string ApplicationCaption { get { return applicationCaption; } set { applicationCaption = value; Title(); } }
    public string ApplicationDocumentCaption { get { return documentCaption; } set { documentCaption = value; Title(); } }
    public BarAndDockingController Controller {get;set;} public BarItem ExpandCollapseItem {get;} = new BarItem();
    public object Images {get;set;} public object LargeImages {get;set;} public RibbonBarItems Items {get;} = new RibbonBarItems(); public VertAlignment ItemsVertAlign {get;set;} public int MaxItemId {get;set;}
    public BarItemLinkCollection PageHeaderItemLinks {get;} = new BarItemLinkCollection(); public RibbonPageCollection Pages {get;} = new RibbonPageCollection(); public BarItemLinkCollection QuickToolbarItemLinks {get;} = new BarItemLinkCollection();
    public DevExpress.XtraEditors.Repository.RepositoryItemCollection RepositoryItems {get;} = new DevExpress.XtraEditors.Repository.RepositoryItemCollection();
    public RibbonPage SelectedPage { get { return selectedPage; } set { if (selectedPage == value) return; selectedPage = value; Build(); if (SelectedPageChanged != null) SelectedPageChanged(this, EventArgs.Empty); } }
    public event EventHandler SelectedPageChanged; public event RibbonCustomizationMenuEventHandler ShowCustomizationMenu;
    public bool ShowToolbarCustomizeItem {get;set;} public RibbonStatusBar StatusBar {get;set;} public ToolTipController ToolTipController {get;set;} public RibbonQuickAccessToolbar Toolbar {get;} = new RibbonQuickAccessToolbar();
    public DefaultBoolean TransparentEditorsMode {get;set;}
    /// <summary>The page's items wrap into as many rows as the ribbon's width needs (Mono draws items that overflow a strip over the others).</summary>
    protected override void OnLayout(LayoutEventArgs e) { base.OnLayout(e); int height = Math.Max(DesignedHeight, header.Height + body.GetPreferredSize(Size.Empty).Height); if (height != Height) Height = height; }
    private void Title() { Form form = FindForm(); if (form != null) form.Text = string.IsNullOrEmpty(documentCaption) ? applicationCaption : documentCaption + " - " + applicationCaption; }
    protected override void OnParentChanged(EventArgs e) { base.OnParentChanged(e); Title(); Shortcuts(Parent as Form); }
    // An enabled item's shortcut clicks it wherever the focus is in the ribbon's form.
    private void Shortcuts(Form form) {
      if (form == null) return;
      form.KeyPreview = true;
      form.KeyDown += (s, k) => { BarItem item = Items.Cast<BarItem>().FirstOrDefault(i => i.ItemShortcut != null && i.ItemShortcut.Key == k.KeyData && i.Enabled); if (item != null) { item.PerformClick(); k.Handled = true; } };
    }
    private void Build() {
      header.Items.Clear(); body.Items.Clear();
      if (selectedPage == null && Pages.Count > 0) selectedPage = Pages.Cast<RibbonPage>().First();
      if (ApplicationButtonDropDownControl != null) { ToolStripButton app = new ToolStripButton("File"); app.Click += (s, e) => ((PopupMenuBase)ApplicationButtonDropDownControl).ShowPopup(header.PointToScreen(new Point(app.Bounds.Left, app.Bounds.Bottom))); header.Items.Add(app); }
      QuickToolbarItemLinks.Fill(header.Items);
      foreach (RibbonPage page in Pages) { RibbonPage target = page; ToolStripButton tab = new ToolStripButton(page.Text ?? page.Name) { Checked = page == selectedPage }; tab.Click += (s, e) => SelectedPage = target; header.Items.Add(tab); }
      int headerStart = header.Items.Count; PageHeaderItemLinks.Fill(header.Items);
      for (int i = headerStart; i < header.Items.Count; i++) header.Items[i].Alignment = ToolStripItemAlignment.Right;
      if (selectedPage == null) return;
      foreach (RibbonPageGroup group in selectedPage.Groups) {
        if (!group.Visible) continue;
        // Group captions are never drawn here; groups are told apart only by separators, while a
        // DevExpress ribbon shows each group's Text beneath its items.
        if (body.Items.Count > 0) body.Items.Add(new ToolStripSeparator());
        int start = body.Items.Count; group.ItemLinks.Fill(body.Items);
        for (int i = start; i < body.Items.Count; i++) body.Items[i].Tag = group;
        group.ItemLinks.Changed -= Rebuild; group.ItemLinks.Changed += Rebuild;
      }
    }
    private void Rebuild(object sender, EventArgs e) { Build(); }
    /// <summary>A right click on a gallery item of a group asks for the customisation menu.</summary>
    internal void RaiseCustomizationMenu(GalleryItem item, ToolStripItem view, Point screen) {
      RibbonPageGroup group = FindGroup(view);
      var hit = new DevExpress.XtraBars.Ribbon.ViewInfo.RibbonHitInfo(item, PointToClient(screen), true, group);
      RibbonCustomizationMenuEventArgs e = new RibbonCustomizationMenuEventArgs(hit);
      if (ShowCustomizationMenu != null) ShowCustomizationMenu(this, e);
    }
    private static RibbonPageGroup FindGroup(ToolStripItem view) { for (ToolStripItem at = view; at != null; at = (at.Owner as ToolStripDropDown)?.OwnerItem) if (at.Tag is RibbonPageGroup) return (RibbonPageGroup)at.Tag; return null; }
  }
  /// <summary>A recent file in the application menu: its number, then its name.</summary>
  public class AppMenuFileLabel : UserControl {
    public string Caption {get;set;} public bool AutoHeight {get;set;}
    public AppMenuFileLabel() { Height = 22; Cursor = Cursors.Hand; }
    protected override void OnPaint(PaintEventArgs e) { base.OnPaint(e); TextRenderer.DrawText(e.Graphics, (Caption ?? "").Replace("&", "") + "  " + Text, Font, ClientRectangle, ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.Left); }
    protected override void OnTextChanged(EventArgs e) { base.OnTextChanged(e); Invalidate(); }
  }
  public class RibbonBarItems : CollectionBase { public void AddRange(BarItem[] items) { foreach (BarItem i in items) List.Add(i); } }
  public class RibbonApplicationButtonImageOptions { public Image Image {get;set;} }
  public class MenuAppearance { public StateAppearances AppearanceMenu {get;} = new StateAppearances(); public AppearanceObject MenuBar {get;} = new AppearanceObject(); }
  public class StateAppearances { public AppearanceObject Normal {get;} = new AppearanceObject(); }
  public class GalleryAppearances { public StateAppearances ItemCaptionAppearance {get;} = new StateAppearances(); }
  public class RibbonPageCollection : CollectionBase { internal event EventHandler Changed; public void AddRange(RibbonPage[] pages) { foreach (RibbonPage p in pages) List.Add(p); if (Changed != null) Changed(this, EventArgs.Empty); } }
  public class RibbonQuickAccessToolbar { public bool ShowCustomizeItem {get;set;} }
  public class RibbonPage : Component { public string Name {get;set;} public string Text {get;set;} public RibbonPageGroupCollection Groups {get;} = new RibbonPageGroupCollection(); }
  public class RibbonPageGroupCollection : CollectionBase { public void AddRange(RibbonPageGroup[] groups) { foreach (RibbonPageGroup g in groups) List.Add(g); } }
  public class RibbonPageGroup : Component { public string Name {get;set;} public string Text {get;set;} public bool AllowTextClipping {get;set;} public DefaultBoolean CaptionButtonVisible {get;set;} public BarItemLinkCollection ItemLinks {get;} = new BarItemLinkCollection(); public bool Visible {get;set;} = true; }
  /// <summary>A status strip of item links.</summary>
  public class RibbonStatusBar : Control {
    private readonly StatusStrip strip = new StatusStrip { Dock = DockStyle.Fill, SizingGrip = false };
    public RibbonStatusBar() { Dock = DockStyle.Bottom; Height = 24; Controls.Add(strip); ItemLinks.Changed += (s, e) => { strip.Items.Clear(); ItemLinks.Fill(strip.Items); }; }
    public BarItemLinkCollection ItemLinks {get;} = new BarItemLinkCollection(); public RibbonControl Ribbon {get;set;}
  }
  /// <summary>The application menu: its item links, with the right pane (recent files) and bottom pane below them.</summary>
  public class ApplicationMenu : PopupMenu {
    public ApplicationMenu(IContainer c) : base(c) {}
    public PopupControlContainer BottomPaneControlContainer {get;set;} public PopupControlContainer RightPaneControlContainer {get;set;} public bool ShowRightPane {get;set;} public MenuAppearance MenuAppearance {get;} = new MenuAppearance();
    protected override void Fill(ToolStripItemCollection items) {
      base.Fill(items);
      foreach (PopupControlContainer pane in new[] { ShowRightPane ? RightPaneControlContainer : null, BottomPaneControlContainer }) if (pane != null) { items.Add(new ToolStripSeparator()); items.Add(new PaneHost(pane)); pane.Visible = true; }
    }
    /// <summary>A pane in the menu at its designed size, which Mono's menu layout asks of the item.</summary>
    private class PaneHost : ToolStripControlHost {
      private readonly Size size;
      internal PaneHost(Control pane) : base(pane) { size = pane.Size; AutoSize = false; Size = size; }
      public override Size GetPreferredSize(Size constrainingSize) { return size; }
    }
  }
  /// <summary>A drop-down of a gallery's items; picking one raises GalleryItemClick.</summary>
  public class GalleryDropDown : PopupMenu {
    public GalleryDropDown(IContainer c) : base(c) {}
    public InDropDownGallery Gallery {get;} = new InDropDownGallery(); public event GalleryItemClickEventHandler GalleryItemClick; public MenuDrawMode MenuDrawMode {get;set;}
    protected override void Fill(ToolStripItemCollection items) { Gallery.Fill(items, item => { if (GalleryItemClick != null) GalleryItemClick(this, new GalleryItemClickEventArgs(item)); }, (item, at) => {}); base.Fill(items); }
  }
  /// <summary>Groups of items that may be shown in several galleries at once.</summary>
  public class BaseGallery {
    public GalleryItemGroupCollection Groups {get;} = new GalleryItemGroupCollection(); public int ColumnCount {get;set;} public bool ShowItemText {get;set;} public bool ShowGroupCaption {get;set;} public bool AllowFilter {get;set;}
    public GalleryAppearances Appearance {get;} = new GalleryAppearances(); public Size ImageSize {get;set;} = new Size(16, 16); public int MinimumColumnCount {get;set;} public event GalleryItemCustomDrawEventHandler CustomDrawItemImage;
    /// <summary>An item of the gallery was clicked, wherever the gallery shows.</summary>
    public event GalleryItemClickEventHandler ItemClick;
    internal void Fill(ToolStripItemCollection items, Action<GalleryItem> click, Action<GalleryItem, Point> rightClick) {
      items.Clear();
      foreach (GalleryItemGroup group in Groups) {
        if (ShowGroupCaption && !string.IsNullOrEmpty(group.Caption)) items.Add(new ToolStripLabel(group.Caption) { Font = new Font(Control.DefaultFont, FontStyle.Bold) });
        foreach (GalleryItem item in group.Items) {
          GalleryItem target = item;
          // Items are listed here one per row as menu items with a small image, and ColumnCount,
          // MinimumColumnCount and ShowItemText are ignored, unlike the image grid DevExpress
          // draws.
          ToolStripMenuItem view = new ToolStripMenuItem(item.Caption, Swatch(item)) { Checked = item.Checked, ToolTipText = item.Hint };
          view.MouseUp += (s, e) => { if (e.Button == MouseButtons.Right) rightClick(target, Cursor.Position); };
          view.Click += (s, e) => { if (ItemClick != null) ItemClick(this, new GalleryItemClickEventArgs(target)); click(target); };
          items.Add(view);
        }
      }
    }
    private Image Swatch(GalleryItem item) {
      if (CustomDrawItemImage == null) return item.Image;
      Bitmap image = new Bitmap(ImageSize.Width, ImageSize.Height);
      using (Graphics graphics = Graphics.FromImage(image)) { GalleryItemCustomDrawEventArgs e = new GalleryItemCustomDrawEventArgs(item, new Rectangle(Point.Empty, ImageSize), new DevExpress.Utils.Drawing.GraphicsCache(graphics)); CustomDrawItemImage(this, e); if (!e.Handled && item.Image != null) graphics.DrawImage(item.Image, e.Bounds); }
      return image;
    }
    internal void RaiseRightClick(GalleryItem item, ToolStripItem view, Point screen) { ToolStrip owner = view.Owner; RibbonControl ribbon = owner == null ? null : owner.Parent as RibbonControl; if (ribbon != null) ribbon.RaiseCustomizationMenu(item, view, screen); }
  }
  /// <summary>
  /// RefreshGallery does nothing here; a ribbon gallery's drop-down rebuilds its items each time it
  /// opens, so changes show on the next opening rather than at once.
  /// </summary>
  public class RibbonGalleryBarItemGallery : BaseGallery { public void RefreshGallery(){} }
  public class InDropDownGallery : BaseGallery { public void MakeVisible(GalleryItem item){} }
  public class GalleryItemGroupCollection : CollectionBase { public int Add(GalleryItemGroup g) { return List.Add(g); } public void AddRange(GalleryItemGroup[] groups) { foreach (GalleryItemGroup g in groups) List.Add(g); } public GalleryItemGroup this[int i] { get { return (GalleryItemGroup)List[i]; } } }
  public class GalleryItemGroup { public string Caption {get;set;} public GalleryItemCollection Items {get;} = new GalleryItemCollection(); }
  public class GalleryItemCollection : CollectionBase { public int Add(GalleryItem i) { return List.Add(i); } public void Remove(GalleryItem i) { List.Remove(i); } }
  public class GalleryItem { public string Caption {get;set;} public bool Checked {get;set;} public string Hint {get;set;} public Image Image {get;set;} public object Tag {get;set;} }
  public class GalleryItemClickEventArgs : EventArgs { public GalleryItemClickEventArgs(GalleryItem item) { Item = item; } public GalleryItem Item {get;} }
  public delegate void GalleryItemClickEventHandler(object sender, GalleryItemClickEventArgs e);
  public class GalleryItemCustomDrawEventArgs : EventArgs { internal GalleryItemCustomDrawEventArgs(GalleryItem item, Rectangle bounds, DevExpress.Utils.Drawing.GraphicsCache cache) { Item = item; Bounds = bounds; Cache = cache; } public Rectangle Bounds {get;} public DevExpress.Utils.Drawing.GraphicsCache Cache {get;} public bool Handled {get;set;} public GalleryItem Item {get;} }
  public delegate void GalleryItemCustomDrawEventHandler(object sender, GalleryItemCustomDrawEventArgs e);
  public class RibbonCustomizationMenuEventArgs : EventArgs { internal RibbonCustomizationMenuEventArgs(DevExpress.XtraBars.Ribbon.ViewInfo.RibbonHitInfo hitInfo) { HitInfo = hitInfo; } public DevExpress.XtraBars.Ribbon.ViewInfo.RibbonHitInfo HitInfo {get;} public bool ShowCustomizationMenu {get;set;} = true; }
  public delegate void RibbonCustomizationMenuEventHandler(object sender, RibbonCustomizationMenuEventArgs e);
  [Flags] public enum RibbonItemStyles { Default = 0, Large = 1, SmallWithText = 2, SmallWithoutText = 4, All = 7 }
}
namespace DevExpress.XtraBars.Ribbon.Gallery { public class NamespaceAnchor {} }
namespace DevExpress.XtraBars.Ribbon.ViewInfo { public class RibbonHitInfo { internal RibbonHitInfo(DevExpress.XtraBars.Ribbon.GalleryItem item, Point hitPoint, bool inGallery, DevExpress.XtraBars.Ribbon.RibbonPageGroup group) { GalleryItem = item; HitPoint = hitPoint; InGallery = inGallery; PageGroup = group; } public DevExpress.XtraBars.Ribbon.GalleryItem GalleryItem {get;} public Point HitPoint {get;} public bool InGallery {get;} public DevExpress.XtraBars.Ribbon.RibbonPageGroup PageGroup {get;} } }
namespace DevExpress.XtraBars.Docking {
  /// <summary>Docked panels whose place and size are saved to and restored from an XML file.</summary>
  public class DockManager : Component, ISupportInitialize {
    void ISupportInitialize.BeginInit(){} void ISupportInitialize.EndInit(){}
    public DockManager(IContainer c) { if (c != null) c.Add(this); } public DockManager(){}
    public DevExpress.XtraBars.BarAndDockingController Controller {get;set;} public ContainerControl Form {get;set;}
    public DockPanelCollection RootPanels {get;} = new DockPanelCollection();
    public DockManagerSerializationOptions SerializationOptions {get;} = new DockManagerSerializationOptions(); public System.Collections.Specialized.StringCollection TopZIndexControls {get;} = new System.Collections.Specialized.StringCollection();
    public void SaveLayoutToXml(string file) {
      // Only the root panels' names, dock styles and sizes are written, in an XML shape of this
      // stub's own that RestoreLayoutFromXml reads back; it is not DevExpress's layout format, and
      // files from either cannot be exchanged.
      new XElement("DockLayout", RootPanels.Cast<DockPanel>().Select(p => new XElement("Panel", new XAttribute("Name", p.Name ?? ""), new XAttribute("Dock", p.Dock), new XAttribute("Width", p.Width), new XAttribute("Height", p.Height)))).Save(file);
    }
    /// <summary>A file that cannot be read leaves the panels as they are.</summary>
    public void RestoreLayoutFromXml(string file) {
      try {
        foreach (XElement element in XElement.Load(file).Elements("Panel")) {
          DockPanel panel = RootPanels.Cast<DockPanel>().FirstOrDefault(p => p.Name == (string)element.Attribute("Name"));
          if (panel == null) continue;
          panel.Dock = (DockingStyle)Enum.Parse(typeof(DockingStyle), (string)element.Attribute("Dock"));
          panel.Size = new Size((int)element.Attribute("Width"), (int)element.Attribute("Height"));
        }
      } catch (Exception) { }
    }
  }
  public class DockPanel : Panel {
    private DockingStyle dock;
    /// <summary>
    /// Float only undocks the panel inside its parent (DockStyle.None) and leaves FloatSize unused,
    /// whereas DevExpress moves a floating panel into a window of its own.
    /// </summary>
    public new DockingStyle Dock { get { return dock; } set { dock = value; base.Dock = value == DockingStyle.Float ? DockStyle.None : (DockStyle)Enum.Parse(typeof(DockStyle), value.ToString()); } }
    public Size FloatSize {get;set;} public Guid ID {get;set;} public DockPanelOptions Options {get;} = new DockPanelOptions(); public Size OriginalSize {get;set;} }
  public class ControlContainer : Panel { }
  public class DockPanelCollection : CollectionBase { public void AddRange(DockPanel[] panels) { foreach (DockPanel p in panels) List.Add(p); } }
  public class DockManagerSerializationOptions { public bool RestoreDockPanelsText {get;set;} }
  public class DockPanelOptions { public bool AllowDockFill {get;set;} public bool AllowFloating {get;set;} public bool ShowCloseButton {get;set;} }
  public enum DockingStyle { Float, Top, Bottom, Left, Right, Fill }
}
