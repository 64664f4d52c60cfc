/*
 * Builds a site file as XML text and opens it through ServiceToolServices, the same way the
 * program opens one. Write produces a fixed site of two nodes. Open passes OpenFile to Loaded.
 * Loaded waits for the services' load-complete event while pumping the window's events, then
 * reports its result.
 */
using System;
using System.IO;
using System.Threading;
using ServiceTool.Services;
using Xunit;

namespace ServiceTool.Tests
{
    /// <summary>
    /// A site file of two nodes (three points in zones 1, 2 and 3, a log and a history entry on
    /// node 1), opened through the services as the program opens one.
    /// </summary>
    public static class SiteFiles
    {
        private static string Point(int index, int node, int zone, int address, string text)
        {
            // Only index, node, zone, address and text vary; every point is on loop 1 at
            // sub-address 0 and is enabled.
            return "<Point><PrimarySignalStrength>127</PrimarySignalStrength><BackupSignalStrength>127</BackupSignalStrength><BatteryLevel>127</BatteryLevel><BatteryEfficiency>127</BatteryEfficiency>"
                + "<PointId>0</PointId><NodeId>0</NodeId><PointIndex>" + index + "</PointIndex><Node>" + node + "</Node><Zone>" + zone + "</Zone><Measurement>2</Measurement><BaseMeasurement>1</BaseMeasurement>"
                + "<Properties>1</Properties><Loop>1</Loop><Address>" + address + "</Address><SubAddress>0</SubAddress><DetectorNumber>0</DetectorNumber><VisibleState>1</VisibleState><EngineeringValue>0</EngineeringValue>"
                + "<StateCategory>0</StateCategory><Enabled>true</Enabled><SensitivityMode>0</SensitivityMode><Description>" + text + "</Description><ValueString /><UnitlessValue>0</UnitlessValue>"
                + "<PercentageDrift>127</PercentageDrift><Expanded>false</Expanded><Selected>false</Selected><CategoryId>00000000-0000-0000-0000-000000000000</CategoryId><Handle>0</Handle><Colour>0</Colour><SelectionValue>0</SelectionValue></Point>";
        }

        private static string Node(int id, string name, string points, string logs, string histories)
        {
            // NetworkId is set to the same number as NodeId.
            return "<Node><NodeId>" + id + "</NodeId><SiteId>0</SiteId><NetworkId>" + id + "</NetworkId><Name>" + name + "</Name><ProductCode>7</ProductCode><ProductVersion>1.0</ProductVersion>"
                + "<Points>" + points + "</Points><Expanded>false</Expanded><Timestamp /><Handle>0</Handle><LogEntries>" + logs + "</LogEntries><HistoryEntries>" + histories + "</HistoryEntries></Node>";
        }

        public static string Write(string folder)
        {
            // The file is always named site.sif in the given folder, and writing it again replaces
            // the old one.
            string file = Path.Combine(folder, "site.sif");
            // The log entry sits on node 1, zone 1, loop 1, address 1, the same place as Hall.
            string log = "<LogEntry><LogId>0</LogId><NodeId>0</NodeId><Node>1</Node><Zone>1</Zone><Loop>1</Loop><Address>1</Address><SubAddress>0</SubAddress><DetectorNumber>0</DetectorNumber><VisibleState>34</VisibleState><AnalogueValue>0</AnalogueValue><AdvancedDateTime>86400</AdvancedDateTime></LogEntry>";
            string history = "<HistoryEntry><HistoryId>0</HistoryId><NodeId>0</NodeId><InUse>true</InUse><PointIndex>1</PointIndex><Node>1</Node><Loop>1</Loop><Address>1</Address><SubAddress>0</SubAddress><Measurement>2</Measurement></HistoryEntry>";
            // Node 1 holds Hall in zone 1 and Stairs in zone 2, and carries the only log and
            // history entries; node 2 holds Office in zone 3. Only zones 1 and 3 have zone
            // records.
            File.WriteAllText(file, "<?xml version=\"1.0\" encoding=\"utf-8\"?><Site><SiteId>0</SiteId><Text /><Dirty>false</Dirty><Nodes>"
                + Node(1, "Panel 1", Point(1, 1, 1, 1, "Hall") + Point(2, 1, 2, 2, "Stairs"), log, history) + Node(2, "Panel 2", Point(1, 2, 3, 1, "Office"), "", "")
                + "</Nodes><Zones><Zone><ZoneId>0</ZoneId><SiteId>0</SiteId><NodeId>0</NodeId><NetworkId>1</NetworkId><Number>1</Number><Text>Zone 1</Text></Zone>"
                + "<Zone><ZoneId>0</ZoneId><SiteId>0</SiteId><NodeId>0</NodeId><NetworkId>2</NetworkId><Number>3</Number><Text>Zone 3</Text></Zone></Zones></Site>");
            return file;
        }

        public static bool Open(ServiceToolServices services, string file)
        {
            return Loaded(services, () => services.OpenFile(file));
        }

        /// <summary>Starts the services' file load, and gives whether it ended well.</summary>
        public static bool Loaded(ServiceToolServices services, Action open)
        {
            bool ok = false;
            ManualResetEvent done = new ManualResetEvent(false);
            // ok is written by whichever thread raises the event and is read only after done has
            // been set.
            FileLoadCompleteEventHandler handler = (sender, e) => { ok = e.Ok; done.Set(); };
            // The handler is attached before open runs, so a load that completes inside open is
            // still seen.
            services.OnFileLoadComplete += handler;
            open();
            // The window's events go on while the file loads, as the program's own loop runs them.
            Assert.True(SpinWait.SpinUntil(() => { System.Windows.Forms.Application.DoEvents(); return done.WaitOne(10); }, 10000));
            // Detaching the handler keeps later loads on the same services from touching this
            // call's flag and event.
            services.OnFileLoadComplete -= handler;
            return ok;
        }
    }
}
