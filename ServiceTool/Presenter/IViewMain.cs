/*
 * Declares what a main ribbon form must expose so outside code can drive it without knowing its
 * concrete type: dialogs, captions and cursor, ribbon commands for files, views, filters,
 * categories, sending, simulation states and printing, and status, progress and popup menus. The
 * maintenance and simulation child views are reached through it too, so one reference reaches all
 * three screens. Controls are get-only, so callers change them in place rather than swapping them.
 */
using DevExpress.XtraBars;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraPrinting;
using System;
using System.Windows.Forms;

namespace ServiceTool.Presenter
{
  // Declare required properties for any controls that are to be redirected
  // to the ViewPresenter class.
  public interface IViewMain
  {
    // Methods
    IWin32Window Window { get; }
    RibbonForm MainForm { get; }
    /// <summary>
    /// Same signature as Control.Invoke, so an implementing form satisfies it with its inherited
    /// method; use it to run a delegate on the UI thread, since WinForms controls must only be
    /// touched from the thread that created them.
    /// </summary>
    object Invoke(Delegate method, params object[] args);
    void Close();
    /// <summary>
    /// Every object already satisfies this through Object.GetType, so implementers write nothing
    /// for it.
    /// </summary>
    Type GetType();
    DialogResult ShowYesNoDialog(string caption, string text);
    void ShowErrorDialog(string caption, string text);
    /// <summary>
    /// The ref parameter carries a proposed file name in and the chosen name out; read it only when
    /// the returned result is OK, as a cancelled dialog may leave it unchanged.
    /// </summary>
    DialogResult ShowFileSaveDialog(ref string filename);
    /// <summary>
    /// As an out parameter it is assigned on every return path, even after cancel, so check the
    /// returned result before using the name.
    /// </summary>
    DialogResult ShowFileOpenDialog(out string filename);

    // Child views
    IViewMaintenance ViewMainenance { get; }
    IViewSimulation ViewSimulation { get; }

    // Custom events
    event FormClosingEventHandler FormClosing;

    // Commonly used controls text
    string ApplicationCaption { get; set; }
    string DocumentCaption { get; set; }
    Cursor Cursor { get; set; }

    // Controls
    RibbonControl RibbonControl { get; }
    BarButtonItem NewButton { get; }
    BarButtonItem OpenButton { get; }
    BarButtonItem SaveButton { get; }
    BarButtonItem SaveAsButton { get; }
    BarSubItem SaveAsSubItem { get; }
    BarButtonItem CloseButton { get; }
    BarButtonItem HelpButton { get; }
    BarButtonItem PasteButton { get; }
    BarButtonItem CopyButton { get; }
    BarButtonItem CutButton { get; }
    BarButtonItem ViewByNodeButton { get; }
    BarButtonItem ViewByZoneButton { get; }
    BarButtonItem ViewByDeviceType { get; }
    BarButtonItem ViewByLoopButton { get; }
    BarButtonItem ViewNodesButton { get; }
    BarButtonItem ViewAllButton { get; }
    /// <summary>
    /// Unlike the plain buttons, a BarCheckItem keeps a Checked state, so this command is an on/off
    /// toggle.
    /// </summary>
    BarCheckItem LimitToSelectedNodesButton { get; }
    BarButtonItem NewFilterButton { get; }
    RibbonGalleryBarItem FiltersGallery { get; }
    GalleryDropDown FiltersGalleryDropDown { get; }
    BarButtonItem DeleteFilterButton { get; }
    BarButtonItem ManageFiltersButton { get; }
    BarButtonItem NewCategoryButton { get; }
    BarButtonItem ManageCategoriesButton { get; }
    RibbonPageGroup CategoryGroup { get; }
    BarButtonItem DownloadButton { get; }
    BarButtonItem CancelDownloadButton { get; }
    /// <summary>
    /// The bar item hosts the combo editor on the next line: the ports to offer go in that
    /// repository item's Items, while the chosen port is this item's EditValue.
    /// </summary>
    BarEditItem ComPortEditItem { get; }
    RepositoryItemComboBox ComPortsCombo { get; }
    RibbonStatusBar RibbonStatusBar { get; }
    Panel MainPanel { get; }
    XtraPanel DataPanel { get; }
    GalleryDropDown CategoriesGalleryDropDown { get; }
    /// <summary>
    /// Both this DevExpress PopupMenu and the WinForms ContextMenuStrip below serve the grid; they
    /// are separate objects, so an item added to one does not show in the other.
    /// </summary>
    PopupMenu GridPopupMenu { get; }
    ContextMenuStrip GridContextMenu { get; }
    BarButtonItem ExpandAllButton { get; }
    BarButtonItem CollapseAllButton { get; }
    BarButtonItem ExpandGroupButton { get; }
    BarButtonItem CollapseGroupButton { get; }
    BarButtonItem DeleteNodeButton { get; }
    BarButtonItem AssignCategoriesButton { get; }
    BarButtonItem UnAssignCategoryButton { get; }
    BarButtonItem SelectAllButton { get; }
    BarButtonItem SaveAsHtmlButton { get; }
    BarButtonItem SaveAsPdfButton { get; }
    BarButtonItem SaveAsXlsxButton { get; }
    BarSubItem PrintSubItem { get; }
    BarButtonItem PrintButton { get; }
    BarButtonItem QuickPrintButton { get; }
    PrintingSystem PrintingSystem { get; }
    ImageList CustomDrawImages { get; }
    BarEditItem ProgressEditItem { get; }
    PanelControl MrufPanel { get; }
    ApplicationMenu ApplicationMenu { get; }
    PopupMenu AlterPopupMenu { get; }
    PopupMenu NodesPopupMenu { get; }
    BarButtonItem DeleteButton { get; }
    BarButtonItem EditButton { get; }
    Button OptionsButton { get; }
    RibbonGalleryBarItem NodesGallery { get; }
    RibbonPageGroup NodeGroup { get; }
    BarEditItem AutoExpandEditItem { get; }
    DevExpress.Utils.ToolTipController TooltipController { get; }
    BarButtonItem ImportNCFButton { get; }
    PopupMenu NCFMrufPopupMenu { get; }
    BarButtonItem ActivateStateButton { get; }
    BarButtonItem FaultStateButton { get; }
    BarButtonItem NormalStateButton { get; }
    BarButtonItem DisableStateButton { get; }
    BarButtonItem ConnectSimulationButton { get; }
    BarButtonItem DisconnectSimulationButton { get; }
    BarButtonItem EnableStateButton { get; }
    BarSubItem ClearStateSubItem { get; }
    BarButtonItem ClearAllButton { get; }
    BarButtonItem ClearActiveStateButton { get; }
    BarButtonItem ClearFaultStateButton { get; }
    BarButtonItem ClearDisabledStateButton { get; }
    PopupMenu SimulationPopupMenu { get; }
    ToolTip ToolTip { get; }
    SaveFileDialog SaveFileDialog { get; }
    OpenFileDialog OpenFileDialog { get; }
    void Clear();
  }
}
