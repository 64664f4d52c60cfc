/*
 * Starts the main window over a fresh site folder and a data folder holding one filter file. Each
 * test then drives the ribbon buttons and reads the results back through the view. Dialogs the
 * buttons open are answered by DialogDriver. Idle pumps pending messages and raises the Idle event
 * so background work and command updates catch up. FileDone, Enabled and Download spin on Idle
 * until the window shows that the work is done. Dispose closes every form and deletes both folders
 * and the test registry key.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Advanced.Simulation.Site;
using DevExpress.XtraBars;
using ServiceTool.FormFactory;
using ServiceTool.Presenter;
using ServiceTool.View;
using Xunit;

namespace ServiceTool.Tests
{
    /// <summary>
    /// The main window as Program starts it (its settings from the tests' App.config), driven by
    /// its ribbon items; a filter file in the data folder gives the filter gallery one filter.
    /// </summary>
    public class MainFormTests : IDisposable
    {
        /// <summary>
        /// A new folder per test holds the written site and any files a test saves.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "MainForm" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// A fixed folder under the common application data, removed again in every Dispose.
        /// </summary>
        private readonly string data = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "ServiceToolTests");
        private readonly string site;
        private readonly mainForm form;
        private readonly IViewMain view;

        public MainFormTests()
        {
            UiThread.Adopt();
            SynchronizationContext.SetSynchronizationContext(null);
            SupportFiles.Load();
            Directory.CreateDirectory(folder);
            site = SiteFiles.Write(folder);
            Directory.CreateDirectory(Path.Combine(data, "ServiceTool", "Filters"));
            // Gives the filter gallery a single filter, Zone three. The gallery test expects it to
            // narrow the devices to one.
            File.WriteAllText(Path.Combine(data, "ServiceTool", "Filters", "Zones"), "<FilterFile><Filters><Filter><FilterId>0</FilterId><Title>Zone three</Title><Description/><Query>([Zone] = 3)</Query><Filename>Zones</Filename><Groups/><Operands/></Filter></Filters></FilterFile>");
            form = new mainForm("");
            view = form;
            form.Show();
            Idle();
        }

        public void Dispose()
        {
            foreach (Form open in Application.OpenForms.Cast<Form>().ToList())
            {
                open.Dispose();
            }
            Directory.Delete(folder, true);
            Directory.Delete(data, true);
            // Passing false lets Dispose go on when a test never created the key.
            Microsoft.Win32.Registry.CurrentUser.DeleteSubKeyTree("ServiceToolTests", false);
        }

        private void Idle()
        {
            // DoEvents handles the queued messages, such as results posted back from background
            // work. RaiseIdle then runs the idle-time updates of button states.
            Application.DoEvents();
            Application.RaiseIdle(EventArgs.Empty);
        }

        /// <summary>Waits until the file being opened or saved is done, as its cursor shows.</summary>
        private void FileDone()
        {
            // Open and save show the wait cursor while they run, so a cursor other than the wait
            // cursor within ten seconds means the work is done.
            Assert.True(SpinWait.SpinUntil(() => { Idle(); return view.Cursor != Cursors.WaitCursor; }, 10000));
        }

        private int Devices()
        {
            // Leaves every row selected. AssignNewCategory relies on that, so its category reaches
            // all devices.
            view.SelectAllButton.PerformClick();
            return view.ViewMainenance.MasterGridView.GetSelectedRows().Count(h => h >= 0);
        }

        private void Open()
        {
            OpenWith(view.OpenButton, site);
        }

        /// <summary>Names the file in the open dialog the button shows, and waits for the file's work.</summary>
        private void OpenWith(BarButtonItem button, string file)
        {
            DialogDriver.Answering(button.PerformClick, DialogDriver.FileDialog("Open", file));
            FileDone();
        }

        private static Tuple<string, Action<Form>> Pressing(string title, string button)
        {
            return DialogDriver.Answer(title, dialog => DialogDriver.Press(dialog, button));
        }

        private ToolStripItem RibbonItem(string text)
        {
            // Takes the first ToolStrip item with that text anywhere inside the ribbon control.
            return DialogDriver.Controls(view.RibbonControl).OfType<ToolStrip>().SelectMany(strip => strip.Items.Cast<ToolStripItem>()).First(item => item.Text == text);
        }

        /// <summary>Clicks the arrow of a ribbon button, and gives the items of the control it drops down.</summary>
        private ToolStripItemCollection DropDown(BarButtonItem button)
        {
            ToolStripItem item = RibbonItem(button.Caption);
            // Calls the protected OnMouseUp with a point two pixels inside the item's top right
            // corner, where the split button's arrow sits.
            typeof(ToolStripItem).GetMethod("OnMouseUp", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(item, new object[] { new MouseEventArgs(MouseButtons.Left, 1, item.Bounds.Right - 2, item.Bounds.Top + 2, 0) });
            Idle();
            // The items are read from the private Strip field of the button's drop-down control.
            return ((ContextMenuStrip)typeof(PopupMenuBase).GetField("Strip", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(button.DropDownControl)).Items;
        }

        /// <summary>A category made with the New Category dialog, picked from the category gallery for all devices.</summary>
        private void AssignNewCategory()
        {
            DialogDriver.Answering(view.NewCategoryButton.PerformClick, DialogDriver.Answer("New Category", dialog =>
            {
                ((IViewNewCategory)dialog).TitleTextBox.Text = "Kitchen";
                Application.RaiseIdle(EventArgs.Empty);
                ((IViewNewCategory)dialog).OKButton.PerformClick();
            }));
            // Selects all devices before the gallery pick, so the category goes to each of them.
            Devices();
            DropDown(view.AssignCategoriesButton).Cast<ToolStripItem>().First(item => item.Text == "Kitchen").PerformClick();
            Idle();
        }

        [Fact]
        public void TheWindowOpensOnTheDevicesAndNewStartsTheNextUntitledSite()
        {
            Assert.Equal("Home", RibbonItem("Home").Text);
            Assert.IsType<ViewMaintenance>(view.DataPanel.Controls[0]);
            // A new window starts as Untitled1, and each New moves to the next number.
            Assert.Equal("Untitled1", view.DocumentCaption);
            view.NewButton.PerformClick();
            Assert.Equal("Untitled2", view.DocumentCaption);
        }

        [Fact]
        public void OpeningASiteFillsTheDevicesAndAnInvalidFileIsRefused()
        {
            Open();
            Assert.Equal("site", view.DocumentCaption);
            Assert.Equal(3, Devices());
            // Overwriting the site with text makes the next open fail. The message box is answered
            // with OK, and the site is left empty.
            File.WriteAllText(site, "not a site");
            DialogDriver.Answering(Open, Pressing("ServiceTool", "OK"));
            Assert.Equal(0, Devices());
        }

        [Fact]
        public void ARecentFileOpensFromTheApplicationMenu()
        {
            Open();
            view.NewButton.PerformClick();
            Assert.Equal(0, Devices());
            view.ApplicationMenu.ShowPopup(System.Drawing.Point.Empty);
            Idle();
            // The recent file's label is found by its Tag holding the full path, and it must lie
            // wholly inside the panel. OnClick is protected, so it is invoked through reflection.
            Control recent = view.MrufPanel.Controls.Cast<Control>().Single(label => (string)label.Tag == site);
            Assert.True(recent.Visible && view.MrufPanel.ClientRectangle.Contains(recent.Bounds));
            typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(recent, new object[] { EventArgs.Empty });
            FileDone();
            Assert.Equal(3, Devices());
        }

        [Fact]
        public void TheHomePagesItemsShowOnceApartAndWhole()
        {
            ToolStrip body = RibbonItem(view.ViewByZoneButton.Caption).Owner;
            ToolStripItem[] items = body.Items.Cast<ToolStripItem>().Where(item => item.Available).ToArray();
            // Every available item must be placed on the strip itself rather than in an overflow,
            // must fit inside the strip's client area, and must not overlap any other item.
            Assert.All(items, item => Assert.True(item.Placement == ToolStripItemPlacement.Main && body.ClientRectangle.Contains(item.Bounds) && items.All(other => other == item || !other.Bounds.IntersectsWith(item.Bounds))));
            Control check = items.OfType<ToolStripControlHost>().Select(host => host.Control).OfType<CheckBox>().Single();
            Assert.True(TextRenderer.MeasureText(check.Text, check.Font).Width < check.Width);
        }

        [Fact]
        public void ACategoryFromTheGalleryDirtiesTheSiteWhichSavesAndSavesAs()
        {
            Open();
            Assert.False(view.SaveButton.Enabled);
            AssignNewCategory();
            Assert.True(view.SaveButton.Enabled);
            view.SaveButton.PerformClick();
            FileDone();
            // After the save, no category id in the file may be the empty Guid.
            Assert.DoesNotContain(Guid.Empty.ToString(), File.ReadAllText(site));
            Assert.False(view.SaveButton.Enabled);
            string copy = Path.Combine(folder, "copy.sif");
            DialogDriver.Answering(view.SaveAsButton.PerformClick, DialogDriver.FileDialog("Save As", copy));
            FileDone();
            Assert.Equal("copy", view.DocumentCaption);
            Assert.Equal(File.ReadAllText(site), File.ReadAllText(copy));
        }

        [Fact]
        public void NewAndCloseAskToSaveADirtySite()
        {
            Open();
            AssignNewCategory();
            // Cancel on the save prompt leaves the dirty site open with its three devices, and a
            // later Cancel keeps the window open.
            DialogDriver.Answering(view.NewButton.PerformClick, Pressing("ServiceTool", "Cancel"));
            Assert.Equal(3, Devices());
            DialogDriver.Answering(view.CloseButton.PerformClick, Pressing("ServiceTool", "Cancel"));
            Assert.True(form.Visible);
            DialogDriver.Answering(view.NewButton.PerformClick, Pressing("ServiceTool", "No"));
            Assert.Equal(0, Devices());
            // After No, the site is a new untitled one, so Close asks nothing.
            view.CloseButton.PerformClick();
            Assert.True(form.IsDisposed || !form.Visible);
        }

        [Fact]
        public void DevicesCollapsedByZoneShowTheirZonesAndLeaveTheWindowIdle()
        {
            Open();
            view.ViewByZoneButton.PerformClick();
            view.CollapseAllButton.PerformClick();
            Idle();
            // The second Idle pass is timed on its own: with every group collapsed it must finish
            // within 500 ms.
            System.Diagnostics.Stopwatch idle = System.Diagnostics.Stopwatch.StartNew();
            Idle();
            Assert.InRange(idle.ElapsedMilliseconds, 0, 500);
            view.SelectAllButton.PerformClick();
            // With the groups collapsed, selecting all selects only the three group rows, whose
            // handles are below zero.
            Assert.Equal(new[] { -1, -2, -3 }, view.ViewMainenance.MasterGridView.GetSelectedRows());
        }

        private void Download()
        {
            view.DownloadButton.PerformClick();
            // Download hides the progress item once it finishes, and the wait for that lasts up to
            // 30 seconds.
            Assert.True(SpinWait.SpinUntil(() => { Idle(); return view.ProgressEditItem.Visibility == BarItemVisibility.Never; }, 30000));
        }

        [Fact]
        public void ADownloadFillsTheDevicesAndOneThatReplacesTheNodeKeepsTheirCategory()
        {
            using (PanelLine line = new PanelLine(folder, true))
            {
                // The port of the test line is written to the key the tests' settings read, before
                // the first download.
                Microsoft.Win32.Registry.SetValue(@"HKEY_CURRENT_USER\ServiceToolTests\ServiceTool", "ComPort", line.Port);
                Download();
                Assert.Equal(3, Devices());
                AssignNewCategory();
                // A second download over the same node raises a warning that is confirmed. The
                // devices must keep the category assigned before it.
                DialogDriver.Answering(Download, Pressing("Warning", "OK"));
                Assert.Equal(3, Devices());
                Assert.All(view.ViewMainenance.MasterGridView.GetSelectedRows(), row => Assert.NotEqual(Guid.Empty, (Guid)view.ViewMainenance.MasterGridView.GetRowCellValue(row, "CategoryId")));
            }
        }

        [Fact]
        public void AFilterPickedInTheGalleryNarrowsTheDevicesAndUnpickedRestoresThem()
        {
            Open();
            ToolStripDropDownButton gallery = (ToolStripDropDownButton)RibbonItem(view.FiltersGallery.Caption);
            // The drop-down is shown again before each click, because a click closes it. A second
            // click on the same filter unpicks it.
            Func<ToolStripItem> zoneThree = () => { gallery.ShowDropDown(); return gallery.DropDownItems.Cast<ToolStripItem>().First(item => item.Text == "Zone three"); };
            zoneThree().PerformClick();
            Assert.Equal(1, Devices());
            zoneThree().PerformClick();
            Assert.Equal(3, Devices());
        }

        /// <summary>The Simulation page with the example NCF imported, showing a loop the tree gives.</summary>
        private IViewSimulation SimulationPage(Func<TreeView, TreeNode> loop)
        {
            RibbonItem("Simulation").PerformClick();
            Idle();
            IViewSimulation simulation = (ViewSimulation)view.DataPanel.Controls[0];
            OpenWith(view.ImportNCFButton, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Example.ncf"));
            TreeView tree = DialogDriver.Controls(simulation.SiteTreeList).OfType<TreeView>().Single();
            // The tree from Example.ncf must have two top nodes with two loops each. The lambda
            // picks which loop is selected.
            Assert.Equal(new[] { 2, 2 }, tree.Nodes.Cast<TreeNode>().Select(node => node.Nodes.Count));
            tree.SelectedNode = loop(tree);
            Idle();
            return simulation;
        }

        /// <summary>Waits until the window's idle updates enable a ribbon button.</summary>
        private void Enabled(BarButtonItem button)
        {
            Assert.True(SpinWait.SpinUntil(() => { Idle(); return button.Enabled; }, 10000));
        }

        /// <summary>Clicks a ribbon button once it is enabled.</summary>
        private void Press(BarButtonItem button)
        {
            Enabled(button);
            button.PerformClick();
        }

        [Fact]
        public void TheSimulationPageImportsAnNCFIntoItsTreeAndGridAndRefusesABrokenOne()
        {
            IViewSimulation simulation = SimulationPage(tree => tree.Nodes[1].Nodes[1]);
            Assert.Equal(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Example.ncf"), simulation.FieNameLabelControl.Text);
            simulation.FieNameLabelControl.Text = "";
            // Clearing the label, then clicking the import button's only drop-down item, imports
            // the same file again and restores the path.
            DropDown(view.ImportNCFButton).Cast<ToolStripItem>().Single().PerformClick();
            FileDone();
            Assert.Equal(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Example.ncf"), simulation.FieNameLabelControl.Text);
            simulation.PointsGridView.SelectAll();
            Assert.Equal(new[] { "Car park ramp", "Car park exit" }, simulation.PointsGridView.GetSelectedRows().Select(row => ((PointDetail)simulation.PointsGridView.GetRow(row)).LocationText));

            string broken = Path.Combine(folder, "broken.ncf");
            File.WriteAllText(broken, "not a project");
            // A file that is not a project raises a message box, and the label is left empty.
            DialogDriver.Answering(() => OpenWith(view.ImportNCFButton, broken), Pressing("ServiceTool", "OK"));
            Assert.Equal("", simulation.FieNameLabelControl.Text);
        }

        [Fact]
        public void TheSimulationPageConnectsActivatesClearsAndDisconnects()
        {
            IViewSimulation simulation = SimulationPage(tree => tree.Nodes[0].Nodes[0]);
            using (PanelLine line = new PanelLine(folder, true))
            {
                // The simulation connects through the port named by this environment variable.
                Environment.SetEnvironmentVariable("USBBULK_PORT", line.Port);
                Press(view.ConnectSimulationButton);
                Enabled(view.DisconnectSimulationButton);
                simulation.PointsGridView.SelectAll();
                Press(view.ActivateStateButton);
                Func<object> state = () => simulation.PointsGridView.GetRowCellValue(0, "VisibleState");
                Assert.NotEqual((byte)Advanced.Domain.Point.VisibleState.Normal, state());
                line.Received(1, 236, alarm => true);
                Press(view.ClearAllButton);
                Assert.Equal((byte)Advanced.Domain.Point.VisibleState.Normal, state());
                Press(view.DisconnectSimulationButton);
                Enabled(view.ConnectSimulationButton);
            }
        }

        [Fact]
        public void AMovedAndResizedWindowIsKeptForTheNextStart()
        {
            form.Bounds = new System.Drawing.Rectangle(40, 30, 900, 700);
            string file = Path.Combine(data, "ServiceTool", "Store", "main.xml");
            // The layout file is written some time after the move, so the wait lasts until its
            // size matches the window's.
            Assert.True(SpinWait.SpinUntil(() => { Idle(); return File.Exists(file) && Advanced.Layout.Layout.Load(file).Size == form.Size; }, 5000));
            Assert.Equal(form.Location, Advanced.Layout.Layout.Load(file).Location);
        }

        [Fact]
        public void HelpOpensAboutAndTheOptionsButtonOpensOptions()
        {
            DialogDriver.Answering(view.HelpButton.PerformClick, DialogDriver.Answer("About", dialog => dialog.Close()));
            // The application menu is opened first, so that the Options button can be clicked.
            view.ApplicationMenu.ShowPopup(System.Drawing.Point.Empty);
            DialogDriver.Answering(view.OptionsButton.PerformClick, Pressing("ServiceTool Options", "Cancel"));
        }
    }
}
