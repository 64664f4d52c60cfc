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
            services.Cleanup();
            Directory.Delete(Path.GetDirectoryName(services.ApplicationDataPath.Replace('\\', '/')), true);
            Microsoft.Win32.Registry.CurrentUser.DeleteSubKeyTree(company);
        }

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
            Assert.False(filter.OKButton.Enabled);
            filter.TitleTextBox.Text = "Zone one";
            Application.RaiseIdle(EventArgs.Empty);
            Assert.True(filter.OKButton.Enabled);
            filter.OKButton.PerformClick();
            Assert.Equal(DialogResult.OK, filter.Result);
            int id;
            Assert.True(services.FilterTitleExists("Zone one", out id));
            Assert.Contains("<Title>Zone one</Title>", File.ReadAllText(services.GetFilterFilePath()));

            IViewNewFilter second = Shown<IViewNewFilter>(new NewFilterFactory().GetDialogForm(services));
            second.TitleTextBox.Text = "Zone one";
            Application.RaiseIdle(EventArgs.Empty);
            Assert.False(second.OKButton.Enabled);
            ((Form)second).Close();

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
            category.TitleTextBox.Text = "<Kitchen>";
            Application.RaiseIdle(EventArgs.Empty);
            Assert.False(category.OKButton.Enabled);
            category.TitleTextBox.Text = "Kitchen";
            category.ColourPanel.BackColor = System.Drawing.Color.Red;
            Application.RaiseIdle(EventArgs.Empty);
            Assert.True(category.OKButton.Enabled);
            category.OKButton.PerformClick();
            Guid id;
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
            Assert.Equal(new[] { "BaseMeasurement", "Measurement", "States" }, about.VersionsListView.Items.Cast<ListViewItem>().Select(i => i.Text).OrderBy(t => t));
            about.OKButton.PerformClick();
            Assert.True(((Form)about).IsDisposed);
        }
    }
}
