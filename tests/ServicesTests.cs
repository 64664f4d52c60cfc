using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using ServiceTool.Services;
using ServiceTool.TransferObjects;
using Xunit;

namespace ServiceTool.Tests
{
    /// <summary>
    /// The services as the program makes them, for a company of the test's own, on a site file of
    /// two nodes the test writes.
    /// </summary>
    public class ServicesTests : IDisposable
    {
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
            Directory.Delete(Path.GetDirectoryName(services.ApplicationDataPath.Replace('\\', '/')), true);
            Microsoft.Win32.Registry.CurrentUser.DeleteSubKeyTree(company);
        }

        private static string Point(int index, int node, int zone, int address, string text)
        {
            return "<Point><PrimarySignalStrength>127</PrimarySignalStrength><BackupSignalStrength>127</BackupSignalStrength><BatteryLevel>127</BatteryLevel><BatteryEfficiency>127</BatteryEfficiency>"
                + "<PointId>0</PointId><NodeId>0</NodeId><PointIndex>" + index + "</PointIndex><Node>" + node + "</Node><Zone>" + zone + "</Zone><Measurement>2</Measurement><BaseMeasurement>1</BaseMeasurement>"
                + "<Properties>1</Properties><Loop>1</Loop><Address>" + address + "</Address><SubAddress>0</SubAddress><DetectorNumber>0</DetectorNumber><VisibleState>1</VisibleState><EngineeringValue>0</EngineeringValue>"
                + "<StateCategory>0</StateCategory><Enabled>true</Enabled><SensitivityMode>0</SensitivityMode><Description>" + text + "</Description><ValueString /><UnitlessValue>0</UnitlessValue>"
                + "<PercentageDrift>127</PercentageDrift><Expanded>false</Expanded><Selected>false</Selected><CategoryId>00000000-0000-0000-0000-000000000000</CategoryId><Handle>0</Handle><Colour>0</Colour><SelectionValue>0</SelectionValue></Point>";
        }

        private static string Node(int id, string name, string points, string logs, string histories)
        {
            return "<Node><NodeId>" + id + "</NodeId><SiteId>0</SiteId><NetworkId>" + id + "</NetworkId><Name>" + name + "</Name><ProductCode>7</ProductCode><ProductVersion>1.0</ProductVersion>"
                + "<Points>" + points + "</Points><Expanded>false</Expanded><Timestamp /><Handle>0</Handle><LogEntries>" + logs + "</LogEntries><HistoryEntries>" + histories + "</HistoryEntries></Node>";
        }

        private string Site()
        {
            string file = Path.Combine(folder, "site.sif");
            string log = "<LogEntry><LogId>0</LogId><NodeId>0</NodeId><Node>1</Node><Zone>1</Zone><Loop>1</Loop><Address>1</Address><SubAddress>0</SubAddress><DetectorNumber>0</DetectorNumber><VisibleState>34</VisibleState><AnalogueValue>0</AnalogueValue><AdvancedDateTime>86400</AdvancedDateTime></LogEntry>";
            string history = "<HistoryEntry><HistoryId>0</HistoryId><NodeId>0</NodeId><InUse>true</InUse><PointIndex>1</PointIndex><Node>1</Node><Loop>1</Loop><Address>1</Address><SubAddress>0</SubAddress><Measurement>2</Measurement></HistoryEntry>";
            File.WriteAllText(file, "<?xml version=\"1.0\" encoding=\"utf-8\"?><Site><SiteId>0</SiteId><Text /><Dirty>false</Dirty><Nodes>"
                + Node(1, "Panel 1", Point(1, 1, 1, 1, "Hall") + Point(2, 1, 2, 2, "Stairs"), log, history) + Node(2, "Panel 2", Point(1, 2, 3, 1, "Office"), "", "")
                + "</Nodes><Zones><Zone><ZoneId>0</ZoneId><SiteId>0</SiteId><NodeId>0</NodeId><NetworkId>1</NetworkId><Number>1</Number><Text>Zone 1</Text></Zone>"
                + "<Zone><ZoneId>0</ZoneId><SiteId>0</SiteId><NodeId>0</NodeId><NetworkId>2</NetworkId><Number>3</Number><Text>Zone 3</Text></Zone></Zones></Site>");
            return file;
        }

        private bool Open(string file)
        {
            bool ok = false;
            ManualResetEvent done = new ManualResetEvent(false);
            FileLoadCompleteEventHandler handler = (sender, e) => { ok = e.Ok; done.Set(); };
            services.OnFileLoadComplete += handler;
            services.OpenFile(file);
            Assert.True(done.WaitOne(10000));
            services.OnFileLoadComplete -= handler;
            return ok;
        }

        [Fact]
        public void ASiteIsOpenedSavedOpenedAgainAndANodeDeleted()
        {
            Assert.True(Open(Site()));
            Assert.Equal(3, services.GetPointsCount());
            Assert.Equal(new[] { "Hall", "Stairs" }, services.GetPointsForSite("").Where(p => p.Node == 1).Select(p => p.Description).OrderBy(d => d));
            Assert.Equal("Zone 3", services.GetZoneForSite(3).Text);

            string saved = Path.Combine(folder, "saved.sif");
            services.SaveToFile(saved);
            Assert.Contains("<Description>Office</Description>", File.ReadAllText(saved));
            Assert.True(Open(saved));
            Assert.Equal(3, services.GetPointsCount());

            services.DeleteNode(services.GetNodesForSite().Single(n => n.NetworkId == 2));
            Assert.Equal(2, services.GetPointsCount());

            string notASite = Path.Combine(folder, "notes.sif");
            File.WriteAllText(notASite, "not a site");
            Assert.False(Open(notASite));
        }

        [Fact]
        public void FiltersAreInsertedEditedDeletedAndImported()
        {
            FilterTO filter = new FilterTO { Title = "Zone one", Description = "", Filename = "Filters", Query = "([Zone] = 1)", Groups = new List<GroupTO>(), Operands = new List<OperandTO>() };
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
            services.ImportFilters(import);
            Assert.True(clash);

            services.DeleteFilter(filter);
            Assert.False(services.FilterTitleExists("Zone one only", out id) && id == filter.FilterId);
            Assert.DoesNotContain("([Zone] = 1)", File.ReadAllText(services.GetFilterFilePath()));
        }

        [Fact]
        public void CategoriesAreAssignedToPointsAndRemoved()
        {
            Assert.True(Open(Site()));
            CategoryTO category = new CategoryTO { Title = "Kitchen", Description = "", Filename = "Categories", Colour = -256 };
            category.CategoryId = services.InsertCategory(category);
            Assert.False(services.IsCategoryAssigned(category.CategoryId));

            IList<PointTO> points = services.GetPointsForSite("").Where(p => p.Node == 1).ToList();
            services.AssignCategory(category, points, false);
            Assert.True(services.IsCategoryAssigned(category.CategoryId));

            services.UnAssignCategory(points, false);
            Assert.False(services.IsCategoryAssigned(category.CategoryId));

            category.Title = "Galley";
            services.UpdateCategory(category);
            Assert.Contains("Galley", File.ReadAllText(services.GetCategoryFilePath()));
            services.DeleteCategory(category);
            Assert.DoesNotContain(services.GetCategories(), c => c.CategoryId == category.CategoryId);
        }

        [Fact]
        public void OptionsAreReadAndWritten()
        {
            Assert.Equal("True", services.GetOption("IncludeLogs"));
            services.SetOption("IncludeLogs", "False");
            Assert.Equal("False", services.GetOption("IncludeLogs"));
        }
    }
}
