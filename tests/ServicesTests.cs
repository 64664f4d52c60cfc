/*
 * Tests the application's services as built for a company name used only by that test: site files,
 * filters, categories, NCF projects, options, panel downloads and simulation. Some tests write a
 * site file of two nodes, and others download one over a pseudo-terminal line where a Panel object
 * answers on a background thread. Downloads report how they ended through OnCommunicationComplete,
 * and the Download helper waits for that event. The constructor makes fresh services for each
 * test, and Dispose removes the folder, the application data directory and the registry key.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using Advanced.Simulation.Site;
using ServiceTool.Services;
using ServiceTool.TransferObjects;
using Xunit;

namespace ServiceTool.Tests
{
    /// <summary>
    /// The services as the program makes them, for a company of the test's own, on a site file of
    /// two nodes the test writes or downloaded from the stand-in panel.
    /// </summary>
    public class ServicesTests : IDisposable
    {
        /// <summary>
        /// A random suffix keeps the registry key and application data of each test apart, because
        /// Dispose deletes them under this name.
        /// </summary>
        private readonly string company = "ServiceToolTest" + Guid.NewGuid().ToString("N").Substring(0, 8);
        private readonly string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        private readonly ServiceToolServices services;

        public ServicesTests()
        {
            SynchronizationContext.SetSynchronizationContext(null);
            SupportFiles.Load();
            Directory.CreateDirectory(folder);
            services = new ServiceToolServices(company, "", false);
            services.CreateNew();
        }

        public void Dispose()
        {
            services.Cleanup();
            Directory.Delete(folder, true);
            // Backslashes become '/' so that GetDirectoryName splits the path on a Unix runtime.
            Directory.Delete(Path.GetDirectoryName(services.ApplicationDataPath.Replace('\\', '/')), true);
            Microsoft.Win32.Registry.CurrentUser.DeleteSubKeyTree(company);
        }

        [Fact]
        public void ASiteIsOpenedSavedOpenedAgainAndANodeDeleted()
        {
            Assert.True(SiteFiles.Open(services, SiteFiles.Write(folder)));
            // The written site has three points, two of them, Hall and Stairs, on node 1.
            Assert.Equal(3, services.GetPointsCount());
            Assert.Equal(new[] { "Hall", "Stairs" }, services.GetPointsForSite("").Where(p => p.Node == 1).Select(p => p.Description).OrderBy(d => d));
            Assert.Equal("Zone 3", services.GetZoneForSite(3).Text);

            string saved = Path.Combine(folder, "saved.sif");
            // The saved file holds each point's description as an element, and opening it again
            // gives the same three points.
            services.SaveToFile(saved);
            Assert.Contains("<Description>Office</Description>", File.ReadAllText(saved));
            Assert.True(SiteFiles.Open(services, saved));
            Assert.Equal(3, services.GetPointsCount());

            // Deleting the node with network id 2 also removes its one point.
            services.DeleteNode(services.GetNodesForSite().Single(n => n.NetworkId == 2));
            Assert.Equal(2, services.GetPointsCount());

            string notASite = Path.Combine(folder, "notes.sif");
            File.WriteAllText(notASite, "not a site");
            // A file that isn't a site makes Open return false.
            Assert.False(SiteFiles.Open(services, notASite));
        }

        [Fact]
        public void FiltersAreInsertedEditedDeletedAndImported()
        {
            FilterTO filter = new FilterTO { Title = "Zone one", Description = "", Filename = "Filters", Query = "([Zone] = 1)", Groups = new List<GroupTO>(), Operands = new List<OperandTO>() };
            // The id that InsertFilter returns is the one FilterTitleExists later gives back for
            // the title, and the filter file on disk holds the title.
            filter.FilterId = services.InsertFilter(filter);
            int id;
            Assert.True(services.FilterTitleExists("Zone one", out id));
            Assert.Equal(filter.FilterId, id);
            Assert.Contains("Zone one", File.ReadAllText(services.GetFilterFilePath()));

            filter.Title = "Zone one only";
            services.UpdateFilter(filter);
            Assert.Contains("Zone one only", File.ReadAllText(services.GetFilterFilePath()));

            string import = Path.Combine(folder, "Imported.ssf");
            File.WriteAllText(import, "<FilterFile><Filters><Filter><FilterId>0</FilterId><Title>Zone one only</Title><Description/><Query>([Zone] = 2)</Query><Filename>Imported</Filename><Groups/><Operands/></Filter></Filters></FilterFile>");
            bool clash = false;
            services.OnTitleExists += (sender, e) => clash = true;
            // The imported filter has the same title as the updated one, so importing raises
            // OnTitleExists.
            services.ImportFilters(import);
            Assert.True(clash);

            services.DeleteFilter(filter);
            // The imported filter may still carry this title, so the check is only that the title
            // no longer leads to the deleted filter's id; its query is also gone from the file.
            Assert.False(services.FilterTitleExists("Zone one only", out id) && id == filter.FilterId);
            Assert.DoesNotContain("([Zone] = 1)", File.ReadAllText(services.GetFilterFilePath()));
        }

        [Fact]
        public void CategoriesAreAssignedToPointsAndRemoved()
        {
            Assert.True(SiteFiles.Open(services, SiteFiles.Write(folder)));
            CategoryTO category = new CategoryTO { Title = "Kitchen", Description = "", Filename = "Categories", Colour = -256 };
            category.CategoryId = services.InsertCategory(category);
            Assert.False(services.IsCategoryAssigned(category.CategoryId));

            IList<PointTO> points = services.GetPointsForSite("").Where(p => p.Node == 1).ToList();
            services.AssignCategory(category, points, false);
            Assert.True(services.IsCategoryAssigned(category.CategoryId));
            // Unassigning an empty list of points leaves the category assigned. It is removed only
            // when the points that hold it are unassigned.
            services.UnAssignCategory(new List<PointTO>(), false);
            Assert.True(services.IsCategoryAssigned(category.CategoryId));

            services.UnAssignCategory(points, false);
            Assert.False(services.IsCategoryAssigned(category.CategoryId));

            category.Title = "Galley";
            services.UpdateCategory(category);
            // Updating the category rewrites the category file with the new title.
            Assert.Contains("Galley", File.ReadAllText(services.GetCategoryFilePath()));
            services.DeleteCategory(category);
            Assert.DoesNotContain(services.GetCategories(), c => c.CategoryId == category.CategoryId);
        }

        [Fact]
        public void TheExampleNCFProjectFillsTheSimulationSiteAndABrokenOneIsRefused()
        {
            string example = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Example.ncf");
            // SiteFiles.Loaded wraps the open call, and its result must be true for the example
            // project and false for a broken one.
            Assert.True(SiteFiles.Loaded(services, () => services.OpenNCFFile(example)));
            List<IndexedItem> items = services.SiteItems.Cast<IndexedItem>().ToList();
            // Top-level items are the panels. PANEL1's children are loops numbered 1 and 2, and
            // its first loop lists the points Reception and Main entrance.
            Assert.Equal(new[] { "PANEL1", "PANEL2" }, items.Where(i => i.Parent == null).Select(i => i.Name));
            IndexedItem panel1 = items.Single(i => i.Name == "PANEL1");
            Assert.Equal(new byte[] { 1, 2 }, panel1.Children.Select(loop => loop.Number));
            Assert.Equal(new[] { "Reception", "Main entrance" }, panel1.Children.First().Points.Cast<PointDetail>().Select(p => p.LocationText));
            Assert.Equal(new[] { "Ground floor", "First floor" }, panel1.Children.SelectMany(loop => loop.Zones.Cast<ZoneDetail>()).Select(z => z.Name));
            Assert.Equal(1, items.Single(i => i.Name == "PANEL2").Sector);
            // After a successful open, the example's path is the only entry in the list of
            // recently used NCF files.
            Assert.Equal(new[] { example }, services.GetNCFMrufList());

            string broken = Path.Combine(folder, "broken.ncf");
            File.WriteAllText(broken, "not a project");
            Assert.False(SiteFiles.Loaded(services, () => services.OpenNCFFile(broken)));
        }

        [Fact]
        public void OptionsAreReadAndWritten()
        {
            // IncludeLogs reads "True" before any set, and a value written is read back unchanged.
            Assert.Equal("True", services.GetOption("IncludeLogs"));
            services.SetOption("IncludeLogs", "False");
            Assert.Equal("False", services.GetOption("IncludeLogs"));
        }

        /// <summary>
        /// Downloads from the stand-in panel, and gives how it ended, as the main window reads it
        /// when told.
        /// </summary>
        private string Download(string port)
        {
            string result = null;
            // The ending is checked in order: completed OK, then link lost, then cancelled by the
            // user, and otherwise failed.
            services.OnCommunicationComplete += () => result = services.CommunicationCompletedOk ? "completed"
                : services.CommunicationLost() ? "lost" : services.CommunicationUserCancelled() ? "cancelled" : "failed";
            // Resuming as soon as the identity arrives lets the download go on without any answer
            // from a user.
            services.OnIdentityReceived += (sender, e) => services.ResumeDownload();
            services.SetCurrentComPort(port);
            Assert.True(services.StartPanelDownload());
            // The completion event arrives on another thread, so the test waits up to 30 seconds
            // for result.
            Assert.True(SpinWait.SpinUntil(() => result != null, 30000));
            return result;
        }

        [Fact]
        public void ThePanelsPointsZonesLogsAndHistoriesAreStored()
        {
            // The line is disposed as soon as the download ends, so the checks that follow read
            // only what the services stored.
            using (PanelLine line = new PanelLine(folder, true))
            {
                Assert.Equal("completed", Download(line.Port));
            }
            Assert.Equal(new[] { "Entrance hall", "Front door", "Kitchen" }, services.GetPointsForSite("").Select(p => p.Description));
            Assert.Equal("Kitchen wing", services.GetZoneForSite(2).Text);
            // Drift and signal strength are stored per point in download order, with 127 for the
            // second point in both lists.
            Assert.Equal(new sbyte[] { 12, 127, 35 }, services.GetPointsForSite("").Select(p => p.PercentageDrift));
            Assert.Equal(new sbyte[] { 5, 127, 3 }, services.GetPointsForSite("").Select(p => p.PrimarySignalStrength));
            string saved = Path.Combine(folder, "panel.sif");
            services.SaveToFile(saved);
            // The saved site has one Name element, along with three log entries and three history
            // entries.
            XDocument site = XDocument.Load(saved);
            Assert.Equal("Reception panel", site.Descendants("Name").Single().Value);
            Assert.Equal(3, site.Descendants("LogEntry").Count());
            Assert.Equal(3, site.Descendants("HistoryEntry").Count());
        }

        [Fact]
        public void ADownloadCancelledUnderWayStoresNothing()
        {
            // The first progress report cancels the download, so it ends as "cancelled" and no
            // points are stored.
            services.OnDownloadProgressChanged += percent => services.CancelDownload();
            using (PanelLine line = new PanelLine(folder, true))
            {
                Assert.Equal("cancelled", Download(line.Port));
            }
            Assert.Equal(0, services.GetPointsCount());
        }

        [Fact]
        public void TheExampleSiteIsSimulatedTowardsThePanelOverUSBAndNoDeviceFailsToConnect()
        {
            Assert.True(SiteFiles.Loaded(services, () => services.OpenNCFFile(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Example.ncf"))));
            bool completed = false;
            services.OnCommunicationComplete += () => completed = true;
            using (PanelLine line = new PanelLine(folder, true))
            {
                // ConnectSimulation takes its port from USBBULK_PORT, which here points at the
                // line's COM1 link.
                Environment.SetEnvironmentVariable("USBBULK_PORT", line.Port);
                services.ConnectSimulation();
                Assert.True(SpinWait.SpinUntil(() => services.SimulationRunning, 10000));
                Assert.True(services.IsConnectedNode(2));
                // Panel.Received is filled by the panel's thread, and each wait looks for a
                // message from node 1 with the given id whose byte 2 matches. For id 226, the text
                // starting at byte 4 begins with the zone name and a null.
                line.Received(1, 225, zone => zone[2] == 2);
                byte[] text = line.Received(1, 226, zone => zone[2] == 1);
                Assert.StartsWith("Ground floor\0", System.Text.Encoding.ASCII.GetString(text, 4, text.Length - 4));

                PointDetail reception = services.SiteItems.Cast<IndexedItem>().SelectMany(i => i.Points.Cast<PointDetail>()).Single(p => p.LocationText == "Reception");
                services.SimulateActivate(new List<int> { reception.Oid });
                // Activating Reception makes node 1 send an id 236 message whose byte 2 is that
                // point's index. The id 225 value for zone 1, read as four bytes from offset 4,
                // then differs from 0x6000.
                Assert.Equal(reception.PointIndex, line.Received(1, 236, alarm => true)[2]);
                uint alarmState = BitConverter.ToUInt32(line.Received(1, 225, zone => zone[2] == 1 && BitConverter.ToUInt32(zone, 4) != 0x6000), 4);

                services.SimulateClearAll();
                // ClearAll is seen once the latest id 225 message for zone 1 carries a value other
                // than the one recorded after activation. The list is locked while it is read
                // because the panel's thread adds to it.
                Assert.True(SpinWait.SpinUntil(() => { lock (line.Panel.Received) return BitConverter.ToUInt32(line.Panel.Received.Last(m => m.Item2[0] == 225 && m.Item2[2] == 1).Item2, 4) != alarmState; }, 10000));

                services.DisconnectSimulation();
                // Disconnecting raises OnCommunicationComplete and stops the simulation.
                Assert.True(SpinWait.SpinUntil(() => completed && !services.SimulationRunning, 10000));
            }

            bool failed = false;
            services.OnConnectionFailed += (sender, e) => failed = true;
            // The line has been disposed and socat killed, so COM1 is gone. OnConnectionFailed is
            // raised before ConnectSimulation returns, since failed is checked at once.
            Environment.SetEnvironmentVariable("USBBULK_PORT", Path.Combine(folder, "COM1"));
            services.ConnectSimulation();
            Assert.True(failed);
        }

        [Fact]
        public void ASilentPortLosesTheLinkAndNoPortCannotStart()
        {
            // The panel end is never opened, so nothing answers and the download ends as "lost".
            using (PanelLine line = new PanelLine(folder, false))
            {
                Assert.Equal("lost", Download(line.Port));
            }
            services.SetCurrentComPort("");
            // With no port set, StartPanelDownload returns false.
            Assert.False(services.StartPanelDownload());
        }
    }
}
