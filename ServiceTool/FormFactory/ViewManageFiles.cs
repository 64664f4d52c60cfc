/*
 * Builds the fixed-size dialog shared by the file managers: a DevExpress grid with a context menu
 * on the left, a column of buttons on the right, and open and save dialogs for .ssf files. Every
 * control is created and placed once in InitializeComponent and handed out through read-only
 * properties, so a presenter can bind data and attach handlers; the form wires no events itself.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;

namespace ServiceTool.FormFactory
{
    /// <summary>
    /// What the filter and the category managers show alike: a grid of the entries of their
    /// files, the buttons and context menu that act on them, and the dialogs that pick a file to
    /// import or export.
    /// </summary>
    public class ViewManageFiles : DialogForm
    {
        private GridControl dataGrid;
        private GridView gridView;
        private Button okButton;
        private Button addButton;
        private Button deleteButton;
        private Button editButton;
        private Button importButton;
        private Button exportButton;
        private ContextMenuStrip contextMenu;
        private ToolStripMenuItem editMenuItem;
        private ToolStripMenuItem deleteMenuItem;
        private ToolStripMenuItem selectAllMenuItem;
        private SaveFileDialog saveFileDialog;
        private OpenFileDialog openFileDialog;

        public ViewManageFiles()
        {
            InitializeComponent();
        }

        public string Title { set { Text = value; } }
        public GridControl DataGrid { get { return dataGrid; } }
        public GridView GridView { get { return gridView; } }
        public Button OKButton { get { return okButton; } }
        public Button AddButton { get { return addButton; } }
        public Button DeleteButton { get { return deleteButton; } }
        public Button EditButton { get { return editButton; } }
        public Button ImportButton { get { return importButton; } }
        public Button ExportButton { get { return exportButton; } }
        public ToolStripMenuItem EditMenuItem { get { return editMenuItem; } }
        public ToolStripMenuItem DeleteMenuItem { get { return deleteMenuItem; } }
        public ToolStripMenuItem SelectAllMenuItem { get { return selectAllMenuItem; } }
        public SaveFileDialog SaveFileDialog { get { return saveFileDialog; } }
        public OpenFileDialog OpenFileDialog { get { return openFileDialog; } }

        /// <summary>
        /// All buttons share x = 397, just right of the grid, which ends at 12 + 375 = 387; being
        /// 75 wide they end at 472, leaving a 12-pixel margin in the 484-wide client area.
        /// </summary>
        private static Button NewButton(string text, int top)
        {
            Button button = new Button();
            button.Location = new Point(397, top);
            button.Size = new Size(75, 23);
            button.Text = text;
            return button;
        }

        /// <summary>
        /// OK at top 265 is 23 tall and ends at 288, level with the grid's bottom edge (12 + 276);
        /// the wider step from Delete (70) to Import (110) sets the file buttons apart.
        /// </summary>
        private void InitializeComponent()
        {
            this.dataGrid = new GridControl();
            this.gridView = new GridView();
            this.contextMenu = new ContextMenuStrip();
            this.editMenuItem = new ToolStripMenuItem("Edit");
            this.deleteMenuItem = new ToolStripMenuItem("Delete");
            this.selectAllMenuItem = new ToolStripMenuItem("Select All");
            this.saveFileDialog = new SaveFileDialog();
            this.openFileDialog = new OpenFileDialog();
            this.addButton = NewButton("Add", 12);
            this.editButton = NewButton("Edit", 41);
            this.deleteButton = NewButton("Delete", 70);
            this.importButton = NewButton("Import", 110);
            this.exportButton = NewButton("Export", 139);
            this.okButton = NewButton("OK", 265);
            this.SuspendLayout();
            this.contextMenu.Items.AddRange(new ToolStripItem[] { this.editMenuItem, this.deleteMenuItem, this.selectAllMenuItem });
            this.dataGrid.Location = new Point(12, 12);
            this.dataGrid.Size = new Size(375, 276);
            this.dataGrid.MainView = this.gridView;
            this.dataGrid.ContextMenuStrip = this.contextMenu;
            this.gridView.GridControl = this.dataGrid;
            this.saveFileDialog.Filter = "ServiceTool files (*.ssf)|*.ssf";
            this.openFileDialog.Filter = "ServiceTool files (*.ssf)|*.ssf";
            this.ClientSize = new Size(484, 300);
            this.Controls.AddRange(new Control[] { this.dataGrid, this.addButton, this.editButton, this.deleteButton, this.importButton, this.exportButton, this.okButton });
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ResumeLayout(false);
        }
    }
}
