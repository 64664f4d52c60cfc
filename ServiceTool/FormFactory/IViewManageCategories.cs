/*
 * Exposes a category management form's WinForms grid, buttons and context menu items, plus a
 * write-only title and Close.
 */
using System.Windows.Forms;

namespace ServiceTool.FormFactory
{
    public interface IViewManageCategories
    {

        /// <summary>
        /// Set-only, so the title can't be read back.
        /// </summary>
        string Title { set; }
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
