/*
 * Loads a two-node site into the simulation and checks three things: the tree it builds, the
 * network messages it sends when points change, and its answers to the panel's requests. Each test
 * gets its own temporary folder, repository and simulation from the constructor, and Dispose tears
 * them down. PanelLink stands at the panel's end of the link. It collects everything the
 * simulation sends, under a lock, and Await takes matching objects out one at a time. Receive
 * pushes panel packets back in through OnProcessMessage.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Advanced.Communication.Protocol;
using Advanced.Communication.Service;
using Advanced.Data;
using Advanced.FileProcessing.NCF;
using Advanced.Message;
using Advanced.Message.Network;
using Advanced.Message.PC;
using Advanced.Simulation.Site;
using ServiceTool.DataAccess;
using Xunit;

namespace ServiceTool.Tests
{
    /// <summary>
    /// A site of two nodes loaded into the simulation and played towards node 1, the panel,
    /// whose end of the link the test plays.
    /// </summary>
    public class SimulationTests : IDisposable
    {
        /// <summary>
        /// The link to the panel: it keeps what the simulation sends and hands on the panel's
        /// packets as the gateway does, with their two check bytes.
        /// </summary>
        private class PanelLink : ICommunicationService
        {
            /// <summary>
            /// Written by the simulation's threads through AddOutMessage and read by the test
            /// through Await, so every access locks on the list itself.
            /// </summary>
            public List<object> Sent = new List<object>();
            /// <summary>
            /// Of these events only OnProcessMessage is raised, from Receive.
            /// </summary>
            public event DownloadProgressEventHandler OnDownloadProgressChanged;
            public event CommunicationCompleteEventHandler OnCommunicationComplete;
            public event DataUpdateBeginEventHandler OnDataUpdateBegin;
            public event DataUpdateEndEventHandler OnDataUpdateEnd;
            public event IdentityReceivedEventHandler OnIdentityReceived;
            public event ProcessMessageEventHandler OnProcessMessage;
            public event ConnectionEventHandler OnConnection;
            public event NodeChangedEventHandler OnNodeChanged;
            /// <summary>
            /// The link always reports itself communicating and completed without cancelation, and
            /// its connection and transfer calls do nothing.
            /// </summary>
            public bool IsCommunicating { get { return true; } }
            public bool CommunicationCompletedOk { get { return true; } }
            public CancelationReason CancelationReason { get { return CancelationReason.NONE; } }
            public void Cancel() { }
            public void Connect() { }
            public void Disconnect() { }
            public void Dispose() { }
            public bool Upload() { return false; }
            public bool Download() { return false; }
            public void Resume() { }
            public void ChangeProtocol(IProtocol protocol) { }

            public void AddOutMessage(object message)
            {
                lock (Sent) Sent.Add(message);
            }

            /// <summary>
            /// The panel answers a little after the request, as over a real link.
            /// </summary>
            public void Receive(params byte[] packet)
            {
                Thread.Sleep(200);
                MemoryStream received = new MemoryStream();
                received.Write(packet, 0, packet.Length);
                // The two check bytes follow the packet as zeros.
                received.Write(new byte[] { 0, 0 }, 0, 2);
                // The event is raised on the test's thread with no null check, so Receive is only
                // called once the simulation has been started on this link.
                OnProcessMessage(this, received);
            }

            /// <summary>
            /// Waits for a sent object that fits, and gives it.
            /// </summary>
            public T Await<T>(Func<T, bool> fits) where T : class
            {
                T found = null;
                // The predicate stores the first sent object of type T that fits, in send order,
                // as a side effect; SpinUntil polls it for up to 5000 ms, and the assert fails the
                // test if nothing fits by then.
                Assert.True(SpinWait.SpinUntil(() => { lock (Sent) return (found = Sent.OfType<T>().FirstOrDefault(fits)) != null; }, 5000));
                // Removing the object lets a later call for the same kind wait for the next one
                // instead of finding this one again.
                lock (Sent) Sent.Remove(found);
                return found;
            }

            /// <summary>
            /// Waits for a network frame from a node holding a message with this id (and that fits,
            /// where the test says what fits), and gives the bytes of that message.
            /// </summary>
            public byte[] AwaitMessage(byte node, networkMessageId id, Func<byte[], bool> fits = null)
            {
                // Byte 0 of each message is its id; with no fits, any message with that id is
                // wanted.
                Func<byte[], bool> wanted = m => m[0] == (byte)id && (fits == null || fits(m));
                // A frame can hold several messages, and the whole frame is taken out of Sent, so
                // its other messages can no longer be awaited.
                NetworkFrame frame = Await<NetworkFrame>(f => f.NodeId == node && Messages(f).Any(wanted));
                return Messages(frame).First(wanted);
            }

            /// <summary>The bytes of each network message a frame holds.</summary>
            public static IEnumerable<byte[]> Messages(NetworkFrame frame)
            {
                // Only the frame's first item is read; each message inside it is turned into its
                // bytes.
                return frame.Items[0].Items.Select(m => m.ToMemoryStream().ToArray());
            }
        }

        /// <summary>
        /// xunit makes a new instance for each test, so each test gets a fresh random folder, which
        /// Dispose deletes.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        private readonly Repository repository;
        private readonly SiteSimulation simulation;
        private readonly PanelLink panel = new PanelLink();

        public SimulationTests()
        {
            // The support data is process-wide and is loaded once, before the repository and
            // simulation are built.
            SupportFiles.Load();
            Directory.CreateDirectory(folder);
            repository = new Repository(Repository.Repositories.Database, folder);
            simulation = new SiteSimulation(repository, folder);
        }

        public void Dispose()
        {
            // Teardown runs in reverse of setup: the simulation stops and disconnects before the
            // repository's connection is disposed, and the folder goes last.
            simulation.Stop();
            simulation.Disconnect();
            repository.DatabaseConnection.Dispose();
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// Every point gets the same measurement, input device and action; only loop, address, zone
        /// and text differ.
        /// </summary>
        private static FilePoint Point(byte loop, byte address, ushort zone, string text)
        {
            return new FilePoint { Loop = loop, Address = address, Zone = zone, LocationText = text, Measurement = 2, InputDevice = 1, Action = 16 };
        }

        /// <summary>
        /// The Panel node has Hall in zone 1. The Remote node has Office and Store on loop 1
        /// (addresses 1 and 2) in zone 5, and Lab on loop 2 in zone 6. Only zone 5 is named.
        /// Location texts are unique, so Find can use them.
        /// </summary>
        private NCFFile Site()
        {
            NCFFile file = new NCFFile("site.ncf");
            file.Nodes.Add(new FileNode { NodeName = "Panel", NodeId = 1, Protocol = 1, Points = { Point(1, 1, 1, "Hall") } });
            file.Nodes.Add(new FileNode { NodeName = "Remote", NodeId = 2, Protocol = 1, Sector = 3, PanelZone = 9, Points = { Point(1, 1, 5, "Office"), Point(1, 2, 5, "Store"), Point(2, 1, 6, "Lab") } });
            file.Zones.Add(new FileZone { Number = 5, Name = "East wing" });
            return file;
        }

        private void LoadAndStart()
        {
            // The simulation's workers run until it stops; outside the test's synchronisation
            // context the test does not wait for them.
            SynchronizationContext.SetSynchronizationContext(null);
            ManualResetEvent loaded = new ManualResetEvent(false);
            // The handler is attached before LoadFile so that a completion raised during the call
            // is not missed.
            simulation.LoadFileComplete += (sender, e) => loaded.Set();
            simulation.LoadFile(Site());
            Assert.True(loaded.WaitOne(5000));

            // Each message the simulation sends is awaited before the panel's packet is handed
            // back, so the two exchanges happen in this order; the bytes are used as they stand.
            simulation.Start(new CommunicationService(panel));
            panel.Await<AdvancedPcMessage>(m => m.Id == 104);
            panel.Receive(new byte[] { 105, 0, 0, 0, 0, 1, 0, 1, 33, 4, 1, 0, 1, 0, 1, 0 }.Concat(new byte[26]).ToArray());
            panel.Await<AdvancedPcMessage>(m => m.Id == 0x84);
            panel.Receive(0x85, 0, 0, 0, 1, 1, 0, 3);
            // Only after both exchanges does the test wait for the simulation to report itself
            // running.
            Assert.True(SpinWait.SpinUntil(() => simulation.IsRunning, 5000));
        }

        private PointDetail Find(string text)
        {
            // Queries XPO's default session afresh on each call, so a state read after a Simulate
            // call sees the stored value; Single fails unless exactly one point has that text.
            return new DevExpress.Xpo.XPQuery<PointDetail>(DevExpress.Xpo.XpoDefault.Session).Single(p => p.LocationText == text);
        }

        [Fact]
        public void ALoadedSiteGivesItsTreePointsAndZones()
        {
            LoadAndStart();
            List<IndexedItem> items = simulation.SiteItems.Cast<IndexedItem>().ToList();
            // The roots come back in the order the nodes were added to the file.
            Assert.Equal(new[] { "Panel", "Remote" }, items.Where(i => i.Parent == null).Select(i => i.Name));
            IndexedItem remote = items.Single(i => i.Name == "Remote");
            Assert.Equal(new byte[] { 1, 2 }, remote.Children.Select(c => c.Number));
            // Remote's children carry the loop numbers 1 and 2. Loop 1 holds Office and Store,
            // indexed 1 and 2, and its one zone is 5, East wing.
            Assert.Equal(new ushort[] { 1, 2 }, remote.Children.First().Points.Cast<PointDetail>().Select(p => p.PointIndex));
            // Store's Item is the very object in the tree, not an equal copy.
            Assert.Same(remote.Children.First(), Find("Store").Item);
            Assert.Equal("East wing", remote.Children.First().Zones.Cast<ZoneDetail>().Single().Name);

            byte[] zoneState = panel.AwaitMessage(2, networkMessageId.contains_ZONE_STATE);
            // Byte 2 holds the zone number; node 2 has points in zones 5 and 6, and either zone's
            // state may be the first to arrive.
            Assert.True(zoneState[2] == 5 || zoneState[2] == 6);
        }

        [Fact]
        public void PointChangesAreSentToThePanel()
        {
            LoadAndStart();
            PointDetail office = Find("Office");

            simulation.SimulateActivate(new List<int> { office.Oid });
            Assert.Equal((byte)Advanced.Domain.Point.PointState.Fire, Find("Office").State);
            byte[] alarm = panel.AwaitMessage(2, networkMessageId.contains_NEW_POINT_ALARM);
            // In the alarm, byte 2 carries the point index and byte 14 the sub-address plus one;
            // the CV message further down carries the sub-address unchanged.
            Assert.Equal(office.PointIndex, alarm[2]);
            Assert.Equal(office.SubAddress + 1, alarm[14]);
            // This zone state is taken out so the fault wait below only matches a later frame.
            panel.AwaitMessage(2, networkMessageId.contains_ZONE_STATE);

            simulation.SimulateFault(new List<int> { Find("Store").Oid });
            Assert.Equal((byte)Advanced.Domain.Point.PointState.Fault, Find("Store").State);
            // The condition is the 32-bit value at bytes 4 to 7. The wait only accepts zone 5 with
            // its fault bit set, and the DK fire bit must then be clear.
            byte[] zone = panel.AwaitMessage(2, networkMessageId.contains_ZONE_STATE,
                m => m[2] == 5 && (BitConverter.ToUInt32(m, 4) & (uint)Advanced.Domain.Zone.ZoneCondition.FaultCondition) != 0);
            Assert.Equal(0u, BitConverter.ToUInt32(zone, 4) & (uint)Advanced.Domain.Zone.ZoneCondition.DKFireCondition);

            simulation.SimulateDisable(new List<int> { Find("Lab").Oid });
            Assert.False(Find("Lab").Enabled);
            byte[] cv = panel.AwaitMessage(2, networkMessageId.contains_POINT_CV);
            Assert.Equal(Find("Lab").PointIndex, cv[2]);
            // Byte 21 is 1 in the CV sent after the disable.
            Assert.Equal(1, cv[21]);
            Assert.Equal(Find("Lab").SubAddress, cv[14]);
            simulation.SimulateEnable(new List<int> { Find("Lab").Oid });
            Assert.True(Find("Lab").Enabled);

            // ClearAll brings back Normal for all three points, including Lab after its re-enable.
            simulation.ClearAll();
            Assert.All(new[] { "Office", "Store", "Lab" }, text => Assert.Equal((byte)Advanced.Domain.Point.PointState.Normal, Find(text).State));
        }

        [Fact]
        public void ThePanelsRequestsAreAnswered()
        {
            LoadAndStart();
            // Both requests below start with this header.
            byte[] header = { 6, 2, 1, 0, 0x14, 0, 1, 1 };
            panel.Receive(header.Concat(new byte[] { 229, 7, 128, 5, 0, 0, 0 }).ToArray());
            byte[] zoneText = panel.AwaitMessage(2, networkMessageId.contains_ZONE_TEXT);
            // Bytes 4 to 12 are the nine ASCII characters of zone 5's name.
            Assert.Equal("East wing", Encoding.ASCII.GetString(zoneText, 4, 9));

            panel.Receive(header.Concat(new byte[] { 229, 13, 134, 6, 0, 1, 0, 255, 255, 0, 0, 255, 0 }).ToArray());
            NetworkFrame answered = panel.Await<NetworkFrame>(f => f.NodeId == 2 && PanelLink.Messages(f).Any(m => m[0] == (byte)networkMessageId.contains_ANSWER_TO_SEARCH_INDEX));
            // Byte 2 of the answer is 6.
            Assert.Equal(6, PanelLink.Messages(answered).First(m => m[0] == (byte)networkMessageId.contains_ANSWER_TO_SEARCH_INDEX)[2]);
            // The found point's CV goes once, with the answer.
            Thread.Sleep(1500);
            // Frames Await has already removed are not in Sent, so the answered frame is added
            // back before the CV messages are counted.
            lock (panel.Sent) Assert.Single(panel.Sent.OfType<NetworkFrame>().Concat(new[] { answered }).SelectMany(PanelLink.Messages), m => m[0] == (byte)networkMessageId.contains_POINT_CV);
        }
    }
}
