/*
 * Exposes a filter-file form's DevExpress grid and view, its OK, Add, Edit, Delete, Import and
 * Export buttons, and its context menu items.
 */
using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;

namespace ServiceTool.FormFactory
{
    public interface IViewManageFilterFiles
    {

        string Title { set; }
        GridControl DataGrid { get; }
        GridView GridView { get; }
        Button OKButton { get; }
        Button AddButton { get; }
        Button DeleteButton { get; }
        Button EditButton { get; }
        Button ImportButton { get; }
        Button ExportButton { get; }
        ToolStripMenuItem EditMenuItem { get; }
        ToolStripMenuItem DeleteMenuItem { get; }
        ToolStripMenuItem SelectAllMenuItem { get; }
        /// <summary>
        /// The dialogs are exposed rather than shown by the view, so the caller decides when to
        /// show them and reads the chosen file name.
        /// </summary>
        SaveFileDialog SaveFileDialog { get; }
        OpenFileDialog OpenFileDialog { get; }

        void Close();

    }
}
