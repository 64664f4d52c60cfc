/*
 * Declares the controls a maintenance view must expose: separate grids for devices, logs, history
 * and nodes, a master and a detail grid view, the tabs that switch between them, docking and image
 * lists. Invoke mirrors Control.Invoke, for updates made off the UI thread.
 */
using DevExpress.Data.Mask;
using DevExpress.Utils;
using DevExpress.Utils.Menu;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraBars.Ribbon.Gallery;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Layout;
using DevExpress.XtraPrinting;
using DevExpress.XtraTab;
using System;
using System.Windows.Forms;

namespace ServiceTool.Presenter
{
  public interface IViewMaintenance
  {
    // Commonly used controls text
    Cursor Cursor { get; set; }

    // Controls
    IWin32Window Parent { get; }
    GridControl DataGrid { get;  }
    GridControl LogGrid { get; }
    GridControl HistoryGrid { get; }
    GridControl NodeGrid { get; }
    GridView MasterGridView { get; }
    GridView DetailGridView { get; }
    /// <summary>
    /// A WinForms DataGridView rather than a DevExpress grid, so it is driven with the standard
    /// Rows and Columns API, not GridView methods.
    /// </summary>
    DataGridView CategoriesPopupDataGrid { get; }
    LayoutView NodeListLayoutView { get; }
    XtraTabControl ViewTabControl { get; }
    XtraTabPage DevicesTabPage { get; }
    XtraTabPage LogsTabPage { get; }
    XtraTabPage HistoryTabPage { get; }
    ToolStripMenuItem DeleteMenuItem { get; }
    DockPanel DockPanel { get; }
    DockManager DockManager { get;}
    ImageList GridImages { get; }
    ImageList HeadersImageList { get; }
    PrintingSystem PrintingSystem { get; }

    // Methods
    object Invoke(Delegate method, params object[] args);
  }
}
