/*
 * Exposes a category-file form's DevExpress grid and view, its buttons, context menu items and
 * file dialogs, so a presenter can bind commands and data to them.
 */
using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;


namespace ServiceTool.FormFactory
{
    public interface IViewManageCategoryFiles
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
        /// <summary>
        /// These menu items are registered on the same commands as EditButton and DeleteButton.
        /// </summary>
        ToolStripMenuItem EditMenuItem { get; }
        ToolStripMenuItem DeleteMenuItem { get; }
        ToolStripMenuItem SelectAllMenuItem { get; }
        /// <summary>
        /// The open dialog supplies the import file; the save dialog supplies the path the category
        /// file is copied to on export.
        /// </summary>
        OpenFileDialog OpenFileDialog { get; }
        SaveFileDialog SaveFileDialog { get; }

        void Close();

    }
}
