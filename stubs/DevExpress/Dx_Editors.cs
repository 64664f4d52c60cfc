// Stand-in for the DevExpress XtraEditors (editors, their repository items and controls), which no
// registry serves, on plain System.Windows.Forms. Only the members ServiceTool uses are here.
using System; using System.Collections; using System.ComponentModel; using System.Drawing; using System.Linq; using System.Windows.Forms;
using DevExpress.Utils; using DevExpress.XtraEditors.Repository; using DevExpress.XtraEditors.Controls;
namespace DevExpress.XtraEditors {
  public class XtraPanel : Panel { }
  /// <summary>A panel that draws a single line border unless it has none.</summary>
  public class PanelControl : XtraPanel, ISupportInitialize {
    void ISupportInitialize.BeginInit(){} void ISupportInitialize.EndInit(){}
    private BorderStyles borderStyle;
    public new BorderStyles BorderStyle { get { return borderStyle; } set { borderStyle = value; Invalidate(); } }
    /// <summary>
    /// Appearance and LookAndFeel are not read when painting in this stub. DevExpress paints the
    /// panel with them.
    /// </summary>
    public AppearanceObject Appearance {get;} = new AppearanceObject();
    public DevExpress.LookAndFeel.UserLookAndFeel LookAndFeel {get;} = new DevExpress.LookAndFeel.UserLookAndFeel();
    protected override void OnPaint(PaintEventArgs e) {
      base.OnPaint(e);
      if (borderStyle != BorderStyles.NoBorder) ControlPaint.DrawBorder(e.Graphics, ClientRectangle, SystemColors.ControlDark, ButtonBorderStyle.Solid);
    }
  }
  /// <summary>A label that can take the focus, with an optional image left of its text.</summary>
  public class LabelControl : Control {
    public LabelControl() { SetStyle(ControlStyles.Selectable | ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint, true); TabStop = true; }
    private LabelAutoSizeMode autoSizeMode;
    public new LabelAutoSizeMode AutoSizeMode { get { return autoSizeMode; } set { autoSizeMode = value; FitText(); } }
    /// <summary>
    /// ImageAlignToText is stored but never read; OnPaint always draws the image left of the text,
    /// centered vertically. DevExpress places the image according to this setting.
    /// </summary>
    public ImageAlignToText ImageAlignToText {get;set;}
    public AppearanceObject Appearance {get;} = new AppearanceObject();
    protected override void OnTextChanged(EventArgs e) { base.OnTextChanged(e); FitText(); Invalidate(); }
    private void FitText() {
      if (autoSizeMode == LabelAutoSizeMode.None) return;
      Size text = TextRenderer.MeasureText(Text ?? "", Font);
      int imageWidth = Appearance.Image != null ? Appearance.Image.Width + 4 : 0;
      int height = Math.Max(text.Height, Appearance.Image != null ? Appearance.Image.Height : 0) + 4;
      if (autoSizeMode == LabelAutoSizeMode.Vertical) Height = height; else Size = new Size(text.Width + imageWidth + 4, height);
    }
    protected override void OnPaint(PaintEventArgs e) {
      base.OnPaint(e);
      int x = 2;
      if (Appearance.Image != null) { e.Graphics.DrawImage(Appearance.Image, x, (Height - Appearance.Image.Height) / 2); x += Appearance.Image.Width + 4; }
      TextRenderer.DrawText(e.Graphics, Text, Font, new Rectangle(x, 0, Width - x, Height), Enabled ? ForeColor : SystemColors.GrayText, TextFormatFlags.VerticalCenter | TextFormatFlags.Left);
    }
  }
  /// <summary>
  /// The base of the editors: EditValue, raising EditValueChanged when it changes, and the
  /// editor's own repository item as Properties.
  /// </summary>
  public class BaseEdit : Control {
    private object editValue; private RepositoryItem properties;
    public event EventHandler EditValueChanged;
    public BorderStyles BorderStyle {get;set;}
    public BaseEdit() { Size = new Size(100, 20); }
    public object EditValue { get { return editValue; } set { if (Equals(editValue, value)) return; editValue = value; OnEditValueChanged(); } }
    public RepositoryItem Properties { get { return properties ?? (properties = CreateProperties()); } }
    protected virtual RepositoryItem CreateProperties() { return new RepositoryItem(); }
    /// <summary>
    /// Only the editor's own EditValueChanged is raised here, not the EditValueChanged of
    /// Properties. In DevExpress the repository item's event also fires for changes made in its
    /// editor. Properties.ReadOnly is not applied either, so these editors stay editable.
    /// </summary>
    protected virtual void OnEditValueChanged() { Text = DisplayText(editValue); Invalidate(); if (EditValueChanged != null) EditValueChanged(this, EventArgs.Empty); }
    protected virtual string DisplayText(object value) { return Convert.ToString(value); }
  }
  /// <summary>A text box whose text is the edit value.</summary>
  public class TextEdit : BaseEdit {
    protected readonly Control Inner;
    public TextEdit() { Inner = CreateInner(); if (Inner != null) { Inner.Dock = DockStyle.Fill; Controls.Add(Inner); } }
    protected virtual Control CreateInner() {
      TextBox box = new TextBox { BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle };
      box.TextChanged += (s, e) => EditValue = box.Text;
      box.KeyPress += (s, e) => OnKeyPress(e);
      box.LostFocus += (s, e) => OnLostFocus(e);
      return box;
    }
    protected override void OnEditValueChanged() { TextBox box = Inner as TextBox; if (box != null && box.Text != Convert.ToString(EditValue)) box.Text = Convert.ToString(EditValue); base.OnEditValueChanged(); }
    protected override void OnGotFocus(EventArgs e) { base.OnGotFocus(e); if (Inner != null) Inner.Focus(); }
  }
  /// <summary>
  /// Properties.Buttons is never drawn and can't be clicked in this stub. DevExpress's ButtonEdit
  /// shows its buttons beside the text.
  /// </summary>
  public class ButtonEdit : TextEdit { protected override RepositoryItem CreateProperties() { return new RepositoryItemButtonEdit(); } }
  /// <summary>
  /// An editor that paints its own text and shows a drop-down below itself. QueryPopUp and
  /// QueryCloseUp may cancel the opening and the closing.
  /// </summary>
  public class PopupBaseEdit : ButtonEdit {
    private ToolStripDropDown dropDown;
    public event CancelEventHandler QueryPopUp;
    public event CancelEventHandler QueryCloseUp;
    public PopupBaseEdit() { SetStyle(ControlStyles.Selectable | ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint, true); TabStop = true; }
    /// <summary>
    /// With no inner text box, no text can be typed into any popup editor here, whatever
    /// Properties.TextEditStyle says. In DevExpress the Standard style lets the user type into the
    /// editor.
    /// </summary>
    protected override Control CreateInner() { return null; }
    public bool IsPopupOpen { get { return dropDown != null && dropDown.Visible; } }
    protected virtual Control PopupContent() { return null; }
    public void ShowPopup() {
      CancelEventArgs query = new CancelEventArgs();
      if (QueryPopUp != null) QueryPopUp(this, query);
      Control content = PopupContent();
      if (query.Cancel || content == null) return;
      dropDown = new ToolStripDropDown { AutoClose = true, Padding = Padding.Empty };
      dropDown.Closing += (s, e) => { CancelEventArgs close = new CancelEventArgs(); if (QueryCloseUp != null) QueryCloseUp(this, close); e.Cancel = close.Cancel; };
      dropDown.Closed += (s, e) => { ToolStripControlHost host = dropDown.Items.OfType<ToolStripControlHost>().FirstOrDefault(); if (host != null) { host.Control.Visible = false; } };
      ToolStripControlHost item = new ToolStripControlHost(content) { Margin = Padding.Empty, Padding = Padding.Empty, AutoSize = false, Size = content.Size };
      content.Visible = true;
      dropDown.Items.Add(item);
      dropDown.Show(this, new Point(0, Height));
    }
    public void ClosePopup() { if (dropDown != null) dropDown.Close(); }
    protected override void OnMouseDown(MouseEventArgs e) { base.OnMouseDown(e); Focus(); if (e.Button == MouseButtons.Left && !IsPopupOpen) ShowPopup(); }
    protected override void OnPaint(PaintEventArgs e) {
      base.OnPaint(e);
      TextRenderer.DrawText(e.Graphics, Text, Font, ClientRectangle, ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.Left);
      if (BorderStyle != BorderStyles.NoBorder) ControlPaint.DrawBorder(e.Graphics, ClientRectangle, SystemColors.ControlDark, ButtonBorderStyle.Solid);
    }
  }
  /// <summary>A pick list of its Items; the item picked is the edit value.</summary>
  public class ComboBoxEdit : PopupBaseEdit {
    public new RepositoryItemComboBox Properties { get { return (RepositoryItemComboBox)base.Properties; } }
    protected override RepositoryItem CreateProperties() { return new RepositoryItemComboBox(); }
    protected override Control PopupContent() {
      ListBox list = new ListBox { BorderStyle = System.Windows.Forms.BorderStyle.None, IntegralHeight = false };
      foreach (object item in Properties.Items) list.Items.Add(item);
      list.SelectedItem = EditValue;
      list.Size = new Size(Math.Max(Width, CalcBestSize().Width), Math.Min(200, Math.Max(1, list.Items.Count) * list.ItemHeight + 4));
      list.Click += (s, e) => { if (list.SelectedItem != null) EditValue = list.SelectedItem; ClosePopup(); };
      return list;
    }
    public Size CalcBestSize() {
      int width = Properties.Items.Cast<object>().Select(i => TextRenderer.MeasureText(Convert.ToString(i), Font).Width).DefaultIfEmpty(0).Max();
      return new Size(width + 24, Height);
    }
  }
  /// <summary>A date picked from a calendar.</summary>
  public class DateEdit : PopupBaseEdit {
    public new RepositoryItemDateEdit Properties { get { return (RepositoryItemDateEdit)base.Properties; } }
    protected override RepositoryItem CreateProperties() { return new RepositoryItemDateEdit(); }
    protected override string DisplayText(object value) { return value is DateTime ? ((DateTime)value).ToString(string.IsNullOrEmpty(Properties.EditMask) ? "d" : Properties.EditMask) : Convert.ToString(value); }
    protected override Control PopupContent() {
      MonthCalendar calendar = new MonthCalendar { MaxSelectionCount = 1 };
      if (EditValue is DateTime) calendar.SetDate((DateTime)EditValue);
      calendar.DateSelected += (s, e) => { EditValue = e.Start.Date; ClosePopup(); };
      return calendar;
    }
  }
  /// <summary>Shows the popup control of its Properties.</summary>
  public class PopupContainerEdit : PopupBaseEdit {
    public new RepositoryItemPopupContainerEdit Properties { get { return (RepositoryItemPopupContainerEdit)base.Properties; } }
    protected override RepositoryItem CreateProperties() { return new RepositoryItemPopupContainerEdit(); }
    protected override Control PopupContent() { return Properties.PopupControl; }
  }
  /// <summary>A check box whose state is the edit value, a bool.</summary>
  public class CheckEdit : BaseEdit {
    private readonly CheckBox box = new CheckBox { Dock = DockStyle.Fill };
    public CheckEdit() { Controls.Add(box); box.CheckedChanged += (s, e) => EditValue = box.Checked; box.KeyPress += (s, e) => OnKeyPress(e); box.LostFocus += (s, e) => OnLostFocus(e); }
    protected override RepositoryItem CreateProperties() { return new RepositoryItemCheckEdit(); }
    protected override void OnEditValueChanged() { bool value = EditValue is bool && (bool)EditValue; if (box.Checked != value) box.Checked = value; base.OnEditValueChanged(); }
    protected override void OnTextChanged(EventArgs e) { base.OnTextChanged(e); }
  }
  /// <summary>
  /// A number with up and down buttons, between MinValue and MaxValue when they are set; a value
  /// that EditValueChanging cancels is not taken.
  /// </summary>
  public class SpinEdit : ButtonEdit {
    public new RepositoryItemSpinEdit Properties { get { return (RepositoryItemSpinEdit)base.Properties; } }
    public event ChangingEventHandler EditValueChanging;
    protected override RepositoryItem CreateProperties() { return new RepositoryItemSpinEdit(); }
    protected override Control CreateInner() {
      // Properties.MinValue and MaxValue are not applied in this stub, so any decimal is taken.
      // DevExpress keeps the value between them when they are set.
      NumericUpDown spin = new NumericUpDown { Minimum = decimal.MinValue, Maximum = decimal.MaxValue };
      spin.ValueChanged += (s, e) => Take(spin.Value, spin);
      spin.KeyPress += (s, e) => OnKeyPress(e);
      spin.LostFocus += (s, e) => OnLostFocus(e);
      return spin;
    }
    private void Take(decimal value, NumericUpDown spin) {
      if (Equals(EditValue, value)) return;
      ChangingEventArgs e = new ChangingEventArgs { NewValue = value };
      if (EditValueChanging != null) EditValueChanging(this, e);
      if (e.Cancel) { if (EditValue != null) spin.Value = Convert.ToDecimal(EditValue); return; }
      EditValue = value;
    }
    protected override void OnEditValueChanged() {
      NumericUpDown spin = (NumericUpDown)Inner;
      spin.Increment = Properties.Increment == 0 ? 1 : Properties.Increment;
      // Any mask starting with "F" gives two decimal places and every other mask gives none.
      // DevExpress reads the digit count from the mask, such as three for "F3".
      spin.DecimalPlaces = Properties.EditMask != null && Properties.EditMask.StartsWith("F") ? 2 : 0;
      decimal value = Convert.ToDecimal(EditValue ?? 0m);
      if (spin.Value != value) spin.Value = value;
      base.OnEditValueChanged();
    }
  }
  public class ListBoxControl : Control {
    private readonly ListBox list = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false };
    public ListBoxControl() { Items = new ListBoxItemCollection(list); Controls.Add(list); }
    public ListBoxItemCollection Items {get;}
  }
  /// <summary>The control a PopupContainerEdit shows; it knows the properties of the edit that shows it.</summary>
  public class PopupContainerControl : PanelControl { public PopupContainerControl() { Visible = false; } public RepositoryItemPopupContainerEdit PopupContainerProperties {get; internal set;} = new RepositoryItemPopupContainerEdit(); }
  public enum LabelAutoSizeMode { Default, None, Horizontal, Vertical }
  public enum ImageAlignToText { None, LeftTop, LeftCenter, LeftBottom, RightTop, RightCenter, RightBottom, TopLeft, TopCenter, TopRight, BottomLeft, BottomCenter, BottomRight }
}
namespace DevExpress.XtraEditors.Controls {
  public class ListBoxItemCollection {
    private readonly ListBox list;
    internal ListBoxItemCollection(ListBox list) { this.list = list; }
    public int Add(object o) { return list.Items.Add(o); }
    public void Clear() { list.Items.Clear(); }
  }
  public class ComboBoxItemCollection : CollectionBase { public void AddRange(object[] items) { foreach (object item in items) Add(item); } public int Add(object item) { return List.Add(item); } }
  public class EditorButtonCollection : CollectionBase { public void AddRange(EditorButton[] buttons) { foreach (EditorButton b in buttons) List.Add(b); } }
  public class EditorButton { public EditorButton(){} public EditorButton(ButtonPredefines kind){} public EditorButton(ButtonPredefines kind, string caption, int width, bool enabled, bool visible, bool isLeft, EditorButtonImageOptions imageOptions, DevExpress.Utils.KeyShortcut shortcut, SerializableAppearanceObject appearance, SerializableAppearanceObject appearanceHovered, SerializableAppearanceObject appearancePressed, SerializableAppearanceObject appearanceDisabled, string toolTip, object tag, DevExpress.Utils.SuperToolTip superTip, ToolTipAnchor toolTipAnchor){} public EditorButton(ButtonPredefines kind, string caption, int width, bool enabled, bool visible, bool isLeft, ImageLocation imageLocation, Image image, DevExpress.Utils.KeyShortcut shortcut, SerializableAppearanceObject appearance, SerializableAppearanceObject appearanceHovered, SerializableAppearanceObject appearancePressed, SerializableAppearanceObject appearanceDisabled, string toolTip, object tag, DevExpress.Utils.SuperToolTip superTip, ToolTipAnchor toolTipAnchor){} }
  public enum ImageLocation { Default, MiddleCenter, MiddleLeft, MiddleRight, TopCenter, TopLeft, TopRight, BottomCenter, BottomLeft, BottomRight }
  public enum EditValueChangedFiringMode { Default, Buffered }
  public class EditorButtonImageOptions { public bool EnableTransparency {get;set;} }
  public class ChangingEventArgs : CancelEventArgs { public object NewValue {get;set;} }
  public delegate void ChangingEventHandler(object sender, ChangingEventArgs e);
  public enum ButtonPredefines { Glyph, Ellipsis, Combo, DropDown, Close, OK, Delete, Plus, Minus, Search, Clear }
  public enum BorderStyles { Default, NoBorder, Simple, Flat, HotFlat, UltraFlat, Style3D, Office2003 }
  public enum TextEditStyles { Standard, DisableTextEditor, HideTextEditor }
  public enum StyleIndeterminate { Unchecked, Grayed, Inactive, Checked }
  public enum ShowDropDown { SingleClick, DoubleClick, Never }
  public enum PopupBorderStyles { Default, Simple, Flat, Style3D, NoBorder, Office2003 }
}
namespace DevExpress.XtraEditors.Repository {
  public class RepositoryItemCollection : CollectionBase { public int Add(RepositoryItem i) { return List.Add(i); } public void AddRange(RepositoryItem[] items) { foreach (RepositoryItem i in items) List.Add(i); } }
  /// <summary>The settings of an editor; EditValueChanged comes from the bar item that shows it.</summary>
  public class RepositoryItem : Component, ISupportInitialize { void ISupportInitialize.BeginInit(){} void ISupportInitialize.EndInit(){} public string Name {get;set;} public AppearanceObject Appearance {get;} = new AppearanceObject(); public bool ReadOnly {get;set;}
    public event EventHandler EditValueChanged; internal void RaiseEditValueChanged(object editor) { if (EditValueChanged != null) EditValueChanged(editor, EventArgs.Empty); } }
  public class RepositoryItemTextEdit : RepositoryItem { }
  public class RepositoryItemButtonEdit : RepositoryItemTextEdit { public EditorButtonCollection Buttons {get;} = new EditorButtonCollection(); public TextEditStyles TextEditStyle {get;set;} }
  public class RepositoryItemPopupBase : RepositoryItemButtonEdit { public PopupBorderStyles PopupBorderStyle {get;set;} public bool PopupSizeable {get;set;} }
  public class RepositoryItemComboBox : RepositoryItemPopupBase { public ComboBoxItemCollection Items {get;} = new ComboBoxItemCollection(); }
  public class RepositoryItemCheckEdit : RepositoryItem { public StyleIndeterminate NullStyle {get;set;} }
  public class RepositoryItemPopupContainerEdit : RepositoryItemPopupBase {
    private DevExpress.XtraEditors.PopupContainerControl popupControl;
    public DevExpress.XtraEditors.PopupContainerControl PopupControl { get { return popupControl; } set { popupControl = value; if (value != null) value.PopupContainerProperties = this; } }
    public Size PopupFormMinSize {get;set;} public ShowDropDown ShowDropDown {get;set;} public bool ShowPopupCloseButton {get;set;} public bool UsePopupControlMinSize {get;set;} public BorderStyles BorderStyle {get;set;} }
  public class RepositoryItemMemoEdit : RepositoryItemTextEdit { public bool WordWrap {get;set;} }
  public class RepositoryItemRichTextEdit : RepositoryItem { public bool ShowCaretInReadOnly {get;set;} }
  public class RepositoryItemProgressBar : RepositoryItem { }
  public class RepositoryItemDateEdit : RepositoryItemPopupBase { public EditValueChangedFiringMode EditValueChangedFiringMode {get;set;} public string EditMask {get;set;} public RepositoryItemTimeEdit CalendarTimeProperties {get;} = new RepositoryItemTimeEdit(); }
  public class RepositoryItemTimeEdit : RepositoryItemButtonEdit { }
  public class RepositoryItemSpinEdit : RepositoryItemButtonEdit { public string EditMask {get;set;} public decimal Increment {get;set;} = 1; public decimal MaxValue {get;set;} public decimal MinValue {get;set;} }
}
namespace DevExpress.XtraEditors.Popup { public class NamespaceAnchor {} }
namespace DevExpress.XtraEditors.Mask { public class NamespaceAnchor {} }
