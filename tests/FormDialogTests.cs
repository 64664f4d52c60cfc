/*
 * Builds each dialog from its factory over real ServiceToolServices and drives it through the
 * controls its view interface exposes. Each dialog is shown and the application's Idle event is
 * raised, so the dialog updates its buttons as it would while idling. The services' stored
 * filters, categories and options then show what each button did. A fresh company name per test
 * instance gives each test its own data folder and registry key, and Dispose removes both after
 * closing every open form.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using ServiceTool.FormFactory;
using ServiceTool.FormFactory.Presenter;
using ServiceTool.Services;
using Xunit;

namespace ServiceTool.Tests
{
    /// <summary>
    /// The filter, category, options and about dialogs as the factories make them over the real
    /// services, driven through their controls; the commands update while the application idles.
    /// </summary>
    public class FormDialogTests : IDisposable
    {
        /// <summary>
        /// Eight hex digits of a new Guid keep the name of the registry key and of the data folder
        /// apart from those of other test instances.
        /// </summary>
        private readonly string company = "ServiceToolTest" + Guid.NewGuid().ToString("N").Substring(0, 8);
        private readonly ServiceToolServices services;

        public FormDialogTests()
        {
            SynchronizationContext.SetSynchronizationContext(null);
            SupportFiles.Load();
            services = new ServiceToolServices(company, "", false);
            services.CreateNew();
        }

        public void Dispose()
        {
            // The open forms are copied into a list first, because disposing a form removes it
            // from Application.OpenForms while it is being enumerated.
            foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
            {
                form.Dispose();
            }
            services.Cleanup();
            Directory.Delete(Path.GetDirectoryName(services.ApplicationDataPath.Replace('\\', '/')), true);
            Microsoft.Win32.Registry.CurrentUser.DeleteSubKeyTree(company);
        }

        /// <summary>
        /// Shows the dialog and raises Idle once, so the enabled state of its buttons matches its
        /// starting content. The cast goes through object because a DialogForm cannot be cast
        /// straight to an unconstrained T. It fails at run time if the dialog does not implement T.
        /// </summary>
        private static T Shown<T>(DialogForm dialog)
        {
            dialog.Show();
            Application.RaiseIdle(EventArgs.Empty);
            return (T)(object)dialog;
        }

        [Fact]
        public void ANewFilterNeedsAFreeTitleAndIsInsertedThenEdited()
        {
            IViewNewFilter filter = Shown<IViewNewFilter>(new NewFilterFactory().GetDialogForm(services));
            // OK stays disabled until a title is typed and an Idle pass has run.
            Assert.False(filter.OKButton.Enabled);
            filter.TitleTextBox.Text = "Zone one";
            Application.RaiseIdle(EventArgs.Empty);
            Assert.True(filter.OKButton.Enabled);
            filter.OKButton.PerformClick();
            Assert.Equal(DialogResult.OK, filter.Result);
            int id;
            Assert.True(services.FilterTitleExists("Zone one", out id));
            Assert.Contains("<Title>Zone one</Title>", File.ReadAllText(services.GetFilterFilePath()));

            // A second dialog given the same title must keep OK disabled, since the title is
            // already taken.
            IViewNewFilter second = Shown<IViewNewFilter>(new NewFilterFactory().GetDialogForm(services));
            second.TitleTextBox.Text = "Zone one";
            Application.RaiseIdle(EventArgs.Empty);
            Assert.False(second.OKButton.Enabled);
            ((Form)second).Close();

            // Opening the dialog with the stored id loads the saved title, so OK is enabled at
            // once.
            IViewNewFilter edit = Shown<IViewNewFilter>(new NewFilterFactory().GetDialogForm(services, id));
            Assert.Equal("Zone one", edit.TitleTextBox.Text);
            Assert.True(edit.OKButton.Enabled);
            edit.TitleTextBox.Text = "Zone one only";
            Application.RaiseIdle(EventArgs.Empty);
            edit.OKButton.PerformClick();
            Assert.Contains("<Title>Zone one only</Title>", File.ReadAllText(services.GetFilterFilePath()));
        }

        [Fact]
        public void ANewCategoryNeedsAFreeTitleAndIsInsertedThenEdited()
        {
            IViewNewCategory category = Shown<IViewNewCategory>(new NewCategoryFactory().GetDialogForm(services));
            // The angle brackets make this title one the dialog refuses, even though no category
            // has that name.
            category.TitleTextBox.Text = "<Kitchen>";
            Application.RaiseIdle(EventArgs.Empty);
            Assert.False(category.OKButton.Enabled);
            category.TitleTextBox.Text = "Kitchen";
            category.ColourPanel.BackColor = System.Drawing.Color.Red;
            Application.RaiseIdle(EventArgs.Empty);
            Assert.True(category.OKButton.Enabled);
            category.OKButton.PerformClick();
            Guid id;
            // The first argument names the file that holds the category. The stored colour is the
            // ARGB value of the panel's back colour.
            Assert.True(services.CategoryTitleExists("Categories", "Kitchen", out id));
            Assert.Equal(System.Drawing.Color.Red.ToArgb(), services.GetCategories().Single(c => c.CategoryId == id).Colour);

            IViewNewCategory edit = Shown<IViewNewCategory>(new NewCategoryFactory().GetDialogForm(services, id));
            Assert.Equal("Kitchen", edit.TitleTextBox.Text);
            edit.TitleTextBox.Text = "Galley";
            Application.RaiseIdle(EventArgs.Empty);
            edit.OKButton.PerformClick();
            Assert.Equal("Galley", services.GetCategories().Single(c => c.CategoryId == id).Title);
        }

        [Fact]
        public void OptionsAreShownFromTheRegistryAndWrittenBack()
        {
            IViewOptions options = Shown<IViewOptions>(new ViewOptionsFactory().GetDialogForm(services));
            Assert.Equal(true, options.IncludeLogsCheckEdit.EditValue);
            options.IncludeLogsCheckEdit.EditValue = false;
            options.OKButton.PerformClick();
            Assert.Equal("False", services.GetOption("IncludeLogs"));
        }

        [Fact]
        public void AboutShowsTheVersionAndTheSupportFileVersions()
        {
            IViewAbout about = Shown<IViewAbout>(new ViewAboutFactory().GetDialogForm(services));
            Assert.Matches(@"\d+\.\d+", about.VersionLabel.Text);
            // The list must hold exactly the three support file names; they are sorted first so
            // their order in the list does not matter.
            Assert.Equal(new[] { "BaseMeasurement", "Measurement", "States" }, about.VersionsListView.Items.Cast<ListViewItem>().Select(i => i.Text).OrderBy(t => t));
            about.OKButton.PerformClick();
            Assert.True(((Form)about).IsDisposed);
        }

        [Fact]
        public void TheFilterManagerAddsEditsDeletesImportsAndExportsFilters()
        {
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            IViewManageFilterFiles manager = Shown<IViewManageFilterFiles>(new ManageFilterFilesFactory().GetDialogForm(services));
            // Selects every row and keeps only handles of zero or more, which are the data rows.
            // It returns the titles sorted so that they compare in a fixed order.
            Func<string[]> titles = () => { manager.GridView.SelectAll(); return manager.GridView.GetSelectedRows().Where(h => h >= 0).Select(h => ((TransferObjects.FilterTO)manager.GridView.GetRow(h)).Title).OrderBy(t => t).ToArray(); };
            // Picks the filter's row as a click on it does.
            Action<string> pick = title =>
            {
                // Walks the DataGridView inside the grid control and selects one row at a time,
                // until the grid view's first selected handle belongs to the filter with that
                // title. If no row matches, the last row stays selected. Idle is raised afterwards
                // so the buttons follow the selection.
                DataGridView rows = (DataGridView)manager.DataGrid.Controls[0];
                foreach (DataGridViewRow row in rows.Rows)
                {
                    rows.ClearSelection();
                    row.Selected = true;
                    int handle = manager.GridView.GetSelectedRows()[0];
                    if (handle >= 0 && ((TransferObjects.FilterTO)manager.GridView.GetRow(handle)).Title == title) break;
                }
                Application.RaiseIdle(EventArgs.Empty);
            };

            // The Add click opens a dialog titled New Filter. The answer types a title, raises
            // Idle so OK is enabled, and confirms.
            DialogDriver.Answering(manager.AddButton.PerformClick, DialogDriver.Answer("New Filter", dialog =>
            {
                ((IViewNewFilter)dialog).TitleTextBox.Text = "Zone one";
                Application.RaiseIdle(EventArgs.Empty);
                ((IViewNewFilter)dialog).OKButton.PerformClick();
            }));
            Assert.Equal(new[] { "Zone one" }, titles());

            pick("Zone one");
            DialogDriver.Answering(manager.EditButton.PerformClick, DialogDriver.Answer("Edit Filter", dialog =>
            {
                ((IViewNewFilter)dialog).TitleTextBox.Text = "Zone two";
                Application.RaiseIdle(EventArgs.Empty);
                ((IViewNewFilter)dialog).OKButton.PerformClick();
            }));
            Assert.Equal(new[] { "Zone two" }, titles());

            string exported = Path.Combine(folder, "Exported.ssf");
            // The Idle pass brings the export button's state up to date after the edit, before it
            // is clicked.
            Application.RaiseIdle(EventArgs.Empty);
            DialogDriver.Answering(manager.ExportButton.PerformClick, DialogDriver.FileDialog("Save As", exported));
            Assert.Contains("<Title>Zone two</Title>", File.ReadAllText(exported));

            string imported = Path.Combine(folder, "Imported.ssf");
            File.WriteAllText(imported, "<FilterFile><Filters><Filter><FilterId>0</FilterId><Title>Zone two</Title><Description/><Query>([Zone] = 9)</Query><Filename>Imported</Filename><Groups/><Operands/></Filter></Filters></FilterFile>");
            // The imported file holds a filter titled Zone two, the same title as the one already
            // stored. Import therefore asks for a new name in a Filter Exists dialog, and the
            // filter is added as Zone three.
            DialogDriver.Answering(manager.ImportButton.PerformClick, DialogDriver.FileDialog("Open", imported), DialogDriver.Answer("Filter Exists", dialog =>
            {
                ((IViewTitleExistsDialog)dialog).NewNameTextBox.Text = "Zone three";
                Application.RaiseIdle(EventArgs.Empty);
                ((IViewTitleExistsDialog)dialog).OKButton.PerformClick();
            }));
            Assert.Equal(new[] { "Zone three", "Zone two" }, titles());

            pick("Zone two");
            manager.DeleteButton.PerformClick();
            pick("Zone three");
            manager.DeleteButton.PerformClick();
            Assert.Empty(titles());
            ((Form)manager).Close();
            Directory.Delete(folder, true);
        }
    
        /// <summary>
        /// Picks the row of the entry that fits, as a click on it does.
        /// </summary>
        private static void Pick<T>(DevExpress.XtraGrid.GridControl grid, Func<T, bool> fits)
        {
            // Unlike the filter manager's lambda, this stops only when exactly one data row is
            // selected and the predicate accepts the entry behind it.
            DataGridView rows = (DataGridView)grid.Controls[0];
            DevExpress.XtraGrid.Views.Grid.GridView view = (DevExpress.XtraGrid.Views.Grid.GridView)grid.MainView;
            foreach (DataGridViewRow row in rows.Rows)
            {
                rows.ClearSelection();
                row.Selected = true;
                int[] handles = view.GetSelectedRows();
                if (handles.Length == 1 && handles[0] >= 0 && fits((T)view.GetRow(handles[0]))) break;
            }
            Application.RaiseIdle(EventArgs.Empty);
        }

        [Fact]
        public void TheCategoryManagerRefusesACategoryInAFilterAndUnassignsOneItDeletes()
        {
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            // Opens a site written into the folder, so that points exist for the category
            // assignment below.
            Assert.True(SiteFiles.Open(services, SiteFiles.Write(folder)));
            TransferObjects.CategoryTO kitchen = new TransferObjects.CategoryTO { Title = "Kitchen", Description = "", Filename = "Categories", Colour = -256 };
            kitchen.CategoryId = services.InsertCategory(kitchen);
            services.AssignCategory(kitchen, services.GetPointsForSite(""), false);
            TransferObjects.CategoryTO hall = new TransferObjects.CategoryTO { Title = "Hall", Description = "", Filename = "Categories", Colour = -1 };
            hall.CategoryId = services.InsertCategory(hall);
            TransferObjects.GroupTO group = new TransferObjects.GroupTO { OperandString = "AND" };
            group.Conditions.Add(new TransferObjects.ConditionTO { ColumnName = "CategoryId", OperandString = "LIKE", ValueString = hall.CategoryId.ToString() });
            // A filter whose condition names Hall's id makes Hall a category in use, while Kitchen
            // is only assigned to points.
            services.InsertFilter(new TransferObjects.FilterTO { Title = "Hall devices", Description = "", Filename = "Filters", Query = "([CategoryId] LIKE '" + hall.CategoryId + "')", Groups = { group } });

            IViewManageCategoryFiles manager = Shown<IViewManageCategoryFiles>(new ManageCategoryFilesFactory().GetDialogForm(services));
            Pick<TransferObjects.CategoryTO>(manager.DataGrid, c => c.Title == "Hall");
            // Deleting Hall must list it in a warning; after OK the category is still stored.
            DialogDriver.Answering(manager.DeleteButton.PerformClick, DialogDriver.Answer("Warning", dialog =>
            {
                Assert.Contains("Hall", ((IViewWarningListDialog)dialog).ListBox.Items.Cast<object>());
                ((IViewWarningListDialog)dialog).OKButton.PerformClick();
            }));
            Assert.Contains(services.GetCategories(), c => c.Title == "Hall");

            Pick<TransferObjects.CategoryTO>(manager.DataGrid, c => c.Title == "Kitchen");
            // For Kitchen the warning offers OK, and confirming it both removes the category and
            // leaves its id assigned to no point.
            DialogDriver.Answering(manager.DeleteButton.PerformClick, DialogDriver.Answer("Warning", dialog => ((IViewOkCancelListDialog)dialog).OKButton.PerformClick()));
            Assert.DoesNotContain(services.GetCategories(), c => c.Title == "Kitchen");
            Assert.False(services.IsCategoryAssigned(kitchen.CategoryId));

            string exported = Path.Combine(folder, "Exported.ssf");
            DialogDriver.Answering(manager.ExportButton.PerformClick, DialogDriver.FileDialog("Save As", exported));
            Assert.Contains("<Title>Hall</Title>", File.ReadAllText(exported));
            Pick<TransferObjects.CategoryTO>(manager.DataGrid, c => c.Title == "Hall");
            ((Form)manager).Close();
            Directory.Delete(folder, true);
        }
    }
}
