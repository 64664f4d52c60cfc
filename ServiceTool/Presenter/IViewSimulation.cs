/*
 * Declares the controls a simulation view must expose: a site tree, a points grid with its view,
 * docking for the nodes panel, a file-name label and image lists, plus Invoke for calls made off
 * the UI thread.
 */
using DevExpress.XtraBars.Docking;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTreeList;
using System;
using System.Windows.Forms;

namespace ServiceTool.Presenter
{
  public interface IViewSimulation
  {
    // Controls
    IWin32Window Parent { get; }
    TreeList SiteTreeList { get; }
    GridControl PointsGridControl { get; }
    GridView PointsGridView { get; }
    ImageList ImageList24 { get; }
    DockManager DockManager { get;}
    DockPanel DockPanelNodes { get; }
    LabelControl FieNameLabelControl { get; }
    ImageList HeadersImageList { get;}

    // Methods
    object Invoke(Delegate method, params object[] args);
  }
}
