/*
 * Exposes a filter management form's WinForms DataGridView, buttons and menu items, plus a
 * write-only title and Close.
 */
using System.Windows.Forms;

namespace ServiceTool.FormFactory
{
    public interface IViewManageFilters
    {

        string Title { set; }
        /// <summary>
        /// A plain DataGridView, not a DevExpress grid.
        /// </summary>
        DataGridView DataGrid { get; }       
        Button OKButton { get; }
        Button AddButton { get; }
        Button DeleteButton { get; }
        Button EditButton { get; }
        ToolStripMenuItem EditMenuItem { get; }
        ToolStripMenuItem DeleteMenuItem { get; }
        ToolStripMenuItem SelectAllMenuItem { get; }
        
        void Close();

    }
}
