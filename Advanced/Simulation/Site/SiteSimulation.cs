/*
 * Loads a site configuration file into an XPO database and then acts as the other nodes of a
 * network towards one connected panel. LoadFile builds a tree per file node: a top-level item,
 * loop children, input points and zones. Start runs a polling state machine on a background
 * worker. It requests capability, starts the simulation, switches the communication service to the
 * network protocol, sends zone states and then runs. CommunicationOnProcessMessage moves the
 * waiting states on, or queues frames for ProcessInQueue, which answers panel requests. The public
 * Simulate* and Clear* methods change point rows, recalculate zone state and queue frames.
 * ProcessOutQueue hands those frames to the communication service.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Timers;
using Advanced.Communication.Protocol;
using Advanced.Communication.Protocol.Advanced;
using Advanced.Communication.Service;
using Advanced.Data;
using Advanced.Domain;
using Advanced.FileProcessing.NCF;
using Advanced.Message;
using Advanced.Message.Network;
using Advanced.Message.PC;
using Advanced.Types;
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using ServiceTool.DataAccess;
using ServiceTool.Domain;
using Timer = System.Timers.Timer;
using Node = ServiceTool.Domain.Node;

namespace Advanced.Simulation.Site
{
    /// <summary>
    /// Each activity works through its own XPO session: UI calls use mainSession, the
    /// incoming-message thread uses messageInSession and the one-second tick uses tickSession. Some
    /// helpers still query mainSession whatever session they are given.
    /// </summary>
    public class SiteSimulation
    {
        /// <summary>
        /// Steps of the connection handshake. Simulate acts on the states that send or process a
        /// message. CommunicationOnProcessMessage moves a Wait state on to its Process state when
        /// the panel's reply arrives.
        /// </summary>
        private enum SimulationState
        {
            Idle,
            Identity,
            WaitingForIdentity,
            ProcessIdentity,
            Capability,
            WaitForCapability,
            ProcessCapability,
            StartSimulation,
            WaitForSimulationStarted,
            ProcessSimulationStarted,
            ChangeToNetworkProtocol,
            ProcessIncomingMessages,
            /// <summary>
            /// Reached after zone states are sent. IsRunning and the tick timer both test for this
            /// value.
            /// </summary>
            Running,
            SendZoneStates
        }

        public event FileLoadedEventHandler LoadFileComplete;
        public event ProgressChangedEventHandler ProgressChanged;
        public event SimulationFailedEventHandler SimulationFailed;
        public event EventHandler SimulationStarted;

        /// <summary>
        /// Source configuration, set by a constructor or LoadFile. LoadNCFFile reads it, and
        /// LoadFileRunWorkerCompleted reports its Name.
        /// </summary>
        private NCFFile ncfFile;
        private Repository repository;
        /// <summary>
        /// All three sessions are created together in InitialiseXPO and disposed together in
        /// Disconnect.
        /// </summary>
        private Session mainSession;
        private Session messageInSession;
        private Session tickSession;
        private string applicationDataPath;
        /// <summary>
        /// Live view of every IndexedItem row in mainSession. LoadNCFFile deletes its contents
        /// before importing and reloads it afterwards.
        /// </summary>
        private XPCollection siteItems;
        private CommunicationService communication;
        /// <summary>
        /// Shared stop flag for the Simulate loop and both queue threads. Stop, an incompatible
        /// panel, a rejected reply or the quiet-panel watchdog set it.
        /// </summary>
        private bool cancelled;
        private SimulationState state;
        /// <summary>
        /// Holds only the most recent stream from the communication service. The handshake Process
        /// states parse whatever it holds when they run.
        /// </summary>
        private MemoryStream message;
        private Thread messageInThread;
        private Thread messageOutThread;
        /// <summary>
        /// Raw incoming frames that arrive outside the handshake. CommunicationOnProcessMessage
        /// fills it and ProcessInQueue drains it, both under inQueueLock.
        /// </summary>
        private Queue<MemoryStream> messageInQueue;
        /// <summary>
        /// Finished NetworkFrame objects from SendMessages, drained by ProcessOutQueue under
        /// outQueueLock.
        /// </summary>
        private Queue<object> messageOutQueue;
        private object inQueueLock;
        private object outQueueLock;
        /// <summary>
        /// Guards the moves into and out of the Wait states between the worker and the
        /// communication callback.
        /// </summary>
        private object stateLock;
        /// <summary>
        /// Set when a contains_NO_MORE_MESSAGES arrives. MessageTimerElapsed clears it on each
        /// two-second check.
        /// </summary>
        private bool receivedMessageFromPanel;
        /// <summary>
        /// Number of consecutive two-second checks that found no message from the panel.
        /// </summary>
        private uint receivedMessageQuietCount;
        /// <summary>
        /// Shared frame counter. CreateNetworkFrame takes its value and advances it once per frame
        /// under sequenceLock.
        /// </summary>
        private SequenceNumber transmitSequenceNumber = new SequenceNumber(250);
        private object sequenceLock = new object();

        /// <summary>
        /// Built from the panel's reply to StartSimulation, and null before that and after Simulate
        /// ends. Its NetworkId is the destination of every frame. SendMessages sends nothing while
        /// it is null. The Clear* methods read it without a null check, so they need a connected
        /// panel.
        /// </summary>
        private Node connectedNode;

        private int messageCount;
        private int count;

        public XPCollection SiteItems
        {
            get { return siteItems; }
        }

        /// <summary>
        /// True only when the site collection holds no rows, for example before any file has been
        /// loaded.
        /// </summary>
        public bool Empty
        {
            get
            {
                return GetIsEmpty();
            }
        }

        public bool IsRunning
        {
            // Reads state without taking stateLock, so the answer may be one polling cycle out of
            // date.
            get { return state == SimulationState.Running; }
        }

        private bool GetIsEmpty()
        {
            bool empty = false;
            if (siteItems.Count == 0) empty = true;

            return empty;
        }
        /// <summary>
        /// Built without a configuration file. LoadFile must be called to import one before the
        /// site has any items.
        /// </summary>
        public SiteSimulation(Repository repository, string applicationDataPath)
        {
            this.repository = repository;
            Initialise(applicationDataPath);
        }

        public SiteSimulation(NCFFile ncfFile, Repository repository, string applicationDataPath)
        {
            this.ncfFile = ncfFile;
            this.repository = repository;
            Initialise(applicationDataPath);
        }

        /// <summary>
        /// InitialiseXPO runs first so the sessions exist before anything else uses them. The
        /// queues and locks are created here, not in Start, so they last across repeated Start/Stop
        /// cycles.
        /// </summary>
        private void Initialise(string applicationDataPath)
        {
            InitialiseXPO(repository);

            this.applicationDataPath = applicationDataPath;
            cancelled = false;

            messageInQueue = new Queue<MemoryStream>();
            messageOutQueue = new Queue<object>();
            inQueueLock = new Object();
            outQueueLock = new Object();
            stateLock = new Object();
            messageCount = 0;

            state = SimulationState.Idle;
        }

        /// <summary>
        /// Sessions made with no arguments take their connection from XpoDefault, so the
        /// process-wide connection string is set before they are created.
        /// </summary>
        private void InitialiseXPO(Repository repository)
        {
            string connectionString = MSSqlCEConnectionProvider.GetConnectionString(repository.DatabaseConnection.DatabasePath);

            XpoDefault.ConnectionString = connectionString;
            mainSession = new Session();
            messageInSession = new Session();
            tickSession = new Session();

            siteItems = new XPCollection(mainSession, typeof (IndexedItem));
        }

        /// <summary>
        /// Disposes all three sessions. After this, any site query or simulation call on this
        /// instance uses a disposed session.
        /// </summary>
        public void Disconnect()
        {
            mainSession.Dispose();
            messageInSession.Dispose();
            tickSession.Dispose();
        }

        /// <summary>
        /// Re-reads the site collection from the database, for example after another session has
        /// changed rows.
        /// </summary>
        public void Reload()
        {
            siteItems.Reload();
        }

        /// <summary>
        /// Walks an item tree depth first. Each point gets its base measurement derived from its
        /// measurement and is enabled. Each child takes its parent's product code before its own
        /// subtree is visited, so the code spreads from a node down through every level.
        /// </summary>
        private void UpdateItemProperties(IndexedItem item)
        {
            foreach (PointDetail point in item.Points)
            {
                point.BaseMeasurement = (byte)Advanced.Data.Data.GetBaseMeasurement(point.Measurement);
                point.Enabled = true;
            }

            foreach (IndexedItem child in item.Children)
            {
                child.ProductCode = item.ProductCode;
                UpdateItemProperties(child);
            }

        }
        /// <summary>
        /// Finds the sector of a top-level item (one with no parent) by its number. If several
        /// match, the last one read wins. If none match, the result is 0.
        /// </summary>
        private byte GetSectorId(Session querySession, byte nodeId)
        {
            byte result = 0;
            // Node 0 skips the query and gives sector 0. The tick timer's frames take this path.
            if (nodeId != 0)
            {
                XPQuery<IndexedItem> indexedItems = new XPQuery<IndexedItem>(querySession);
                var queryNode = from item in indexedItems where item.Number == nodeId && item.Parent == null select item;
                foreach (IndexedItem indexedItem in queryNode)
                    result = indexedItem.Sector;
            }

            return result;
        }

        /// <summary>
        /// Returns the node of the first zone row with this number, or 0 when no zone has it. It
        /// always queries mainSession.
        /// </summary>
        private byte GetNodeForZone(ushort zone)
        {
            byte result = 0;
            XPQuery<ZoneDetail> zones = new XPQuery<ZoneDetail>(mainSession);
            foreach (ZoneDetail zoneDetail in (from zoneDetail in zones where zoneDetail.Number == zone select zoneDetail).Take(1))
            {
                result = zoneDetail.NodeId;
            }

            return result;
        }

        /// <summary>
        /// The record must be an IndexedItem; any other type makes the cast throw.
        /// </summary>
        public int GetLoopNumber(object dataRecord)
        {
            IndexedItem item = (IndexedItem) dataRecord;
            return item.Number;
        }

        public byte GetProductCode(object dataRecord)
        {
            IndexedItem item = (IndexedItem) dataRecord;
            return item.ProductCode;
        }

        /// <summary>
        /// Exact lookup by zone and point index. Returns null when no point matches.
        /// </summary>
        private PointDetail SearchForPoint(Session searchSession, ushort zone, ushort Index)
        {
            PointDetail result = null;
            XPQuery<PointDetail> pointDetails = new XPQuery<PointDetail>(searchSession);
            foreach (PointDetail pointDetail in (from point in pointDetails where point.Zone == zone && point.PointIndex == Index orderby point.PointIndex select point).Take(1))
            {
                result = pointDetail;
            }

            return result;
        }

        /// <summary>
        /// Never returns null. When nothing matches it returns an unsaved point with index 0 and
        /// the zone's node. SendContainsAnswerToSearchIndex reads index 0 as "not found" and flags
        /// it in the answer status.
        /// </summary>
        private PointDetail SearchForPoint(Session searchSession, ushort zone, ushort startIndex, uint condition, SearchDirection searchDirection)
        {
            PointDetail result = new PointDetail();
            result.Zone = zone;
            result.PointIndex = 0;
            result.NodeId = GetNodeForZone(zone);

            IEnumerable<PointDetail> pointDetails = null;
            // The 32-bit condition is split into two 16-bit halves to match the point's two stored
            // words. For example, 0x00120034 gives lower 0x0034 and upper 0x0012. A point matches
            // when it shares any bit with either half.
            int conditionLowerWord = (int)condition & 0xFFFF;
            int conditionUpperWord = (int)((condition & 0xFFFF0000) >> 16);
            XPQuery<PointDetail> querypointDetails = new XPQuery<PointDetail>(searchSession);
            // Next takes the lowest index at or above startIndex. Every other direction takes the
            // highest index at or below it. In both cases the start index itself can be the
            // answer.
            if (searchDirection == SearchDirection.Next)
            {
                pointDetails = (from point in querypointDetails where point.Zone == zone && point.PointIndex >= startIndex && ((point.EquivalentZoneConditionLowerWord & conditionLowerWord | point.EquivalentZoneConditionUpperWord & conditionUpperWord) != 0) orderby point.PointIndex select point).Take(1);
            }
            else
            {
                pointDetails = (from point in querypointDetails where point.Zone == zone && point.PointIndex <= startIndex && ((point.EquivalentZoneConditionLowerWord & conditionLowerWord | point.EquivalentZoneConditionUpperWord & conditionUpperWord) != 0) orderby point.PointIndex descending select point).Take(1);
            }

            foreach (PointDetail pointDetail in pointDetails)
            {
                result = pointDetail;
            }

            return result;
        }

        /// <summary>
        /// Rebuilds a zone's state from nothing on each call, from every point in the zone in index
        /// order. Nothing happens if no zone has this number. If several zone rows share the
        /// number, only the last one read is updated.
        /// </summary>
        private void UpdateZoneState(uint zoneNumber)
        {
            ZoneDetail zone = null;
            XPQuery<PointDetail> pointDetails = new XPQuery<PointDetail>(mainSession);
            XPQuery<ZoneDetail> zones = new XPQuery<ZoneDetail>(mainSession);

            Advanced.Domain.Zone calculatedZone = new Domain.Zone();
            foreach (ZoneDetail zoneDetail in (from zoneItem in zones where zoneItem.Number == zoneNumber select zoneItem))
            {
                zone = zoneDetail;
            }

            if (zone != null)
            {
                // Disabled points are still included. They set the disabled flags, and their state
                // still goes through the switch below.
                var zoneCondition = from point in pointDetails where point.Zone == zoneNumber orderby point.PointIndex select point;
                foreach (PointDetail point in zoneCondition)
                {
                    // Only OutputDevice decides whether a point counts as input or output here. A
                    // point that is neither is counted as an input.
                    if (!point.Enabled)
                    {
                        if (!point.OutputDevice)
                        {
                            calculatedZone.AnyInputsDisabled = true;
                        }
                        else
                        {
                            calculatedZone.AnyOutputsDisabled = true;
                        }
                    }
                    else if (!point.OutputDevice)
                    {
                        calculatedZone.AnyInputsNotDisabled = true;
                    }
                    else
                    {
                        calculatedZone.AnyOutputsNotDisabled = true;
                    }

                    // States with no case, such as Normal, only affect the enabled and disabled
                    // flags set above.
                    switch ((Domain.Point.PointState) point.State)
                    {
                        // A second fire in a zone that is already in fire marks a double-knock
                        // fire. calculatedZone holds the fires already counted in this recalculation.
                        case Domain.Point.PointState.Fire:
                            {
                                if (!calculatedZone.IsInFire(calculatedZone.State))
                                {
                                    calculatedZone.InFire = true;
                                }
                                else
                                {
                                    calculatedZone.InFire = true;
                                    calculatedZone.InDoubleKnockFire = true;
                                }
                                break;
                            }
                        case Domain.Point.PointState.Fault:
                            {
                                calculatedZone.InFault = true;
                                break;
                            }
                        case Domain.Point.PointState.SupervisoryAlarm:
                            {
                                calculatedZone.InSupervisoryAlarm = true;
                                break;
                            } 
                        case Domain.Point.PointState.PlantAlarm:
                            {
                                calculatedZone.InPlantAlarm = true;
                                break;
                            }
                        case Domain.Point.PointState.TestAlarm:
                            {
                                calculatedZone.InTestAlarm = true;
                                break;
                            }
                        case Domain.Point.PointState.PreAlarm:
                            {
                                calculatedZone.InPreAlarm = true;
                                break;
                            }
                        case Domain.Point.PointState.Control:
                            {
                                calculatedZone.InActiveControl = true;
                                break;
                            }
                        case Domain.Point.PointState.Maintenance:
                            {
                                calculatedZone.MaintenanceWarning = true;
                                break;
                            }
                    }
                }
                // MagicNumber goes up on every recalculation, even when State stays the same.
                // SendZoneState and SendOffNormalZoneStates send it with the state.
                zone.State = calculatedZone.State;
                zone.MagicNumber++;
                zone.Save();
            }
        }

        /// <summary>
        /// Turns one point's state into the zone-style flag word stored as the point's
        /// EquivalentZoneCondition, which the condition search matches against. Only the first
        /// matching state in this chain is set, so a point that is both in fire and in fault
        /// reports fire alone.
        /// </summary>
        private uint ConstructEquivalentZoneCondition(PointDetail pointDetail)
        {
            Advanced.Domain.Zone zone = new Domain.Zone();

            if (Domain.Point.IsInFire(pointDetail.State))
            {
                zone.InFire = true;
            }
            else if (Advanced.Domain.Point.IsInPlantAlarm(pointDetail.State))
            {
                zone.InPlantAlarm = true;
            }
            else if (Advanced.Domain.Point.IsInTestAlarm(pointDetail.State))
            {
                zone.InTestAlarm = true;
            }
            else if (Advanced.Domain.Point.IsInPreAlarm(pointDetail.State))
            {
                zone.InPreAlarm = true;
            }
            else if (Advanced.Domain.Point.IsInFault(pointDetail.State))
            {
                zone.InFault = true;
            }
            else if (Domain.Point.IsInSupervisoryAlarm(pointDetail.State))
            {
                zone.InSupervisoryAlarm = true;
            }
            else if (Advanced.Domain.Point.IsInMaintenance(pointDetail.State))
            {
                zone.MaintenanceWarning = true;
            }

            // Unlike the state chain, the input and output tests are independent. A point flagged
            // as both sets one input flag and one output flag.
            if (pointDetail.InputDevice)
            {
                if (pointDetail.Enabled)
                {
                    zone.AnyInputsNotDisabled = true;
                }
                else
                {
                    zone.AnyInputsDisabled = true;
                }
            }

            if (pointDetail.OutputDevice)
            {
                if (pointDetail.Enabled)
                {
                    zone.AnyOutputsNotDisabled = true;
                }
                else
                {
                    zone.AnyOutputsDisabled = true;
                }
            }

            return zone.State;
        }

        /// <summary>
        /// The message handler is subscribed before the worker starts, so the panel's reply to the
        /// first capability request is caught. New threads are made on every call because a Thread
        /// can be started only once. Simulate starts them.
        /// </summary>
        public void Start(CommunicationService communication)
        {
            this.communication = communication;
            cancelled = false;
            count = 0;

            communication.OnProcessMessage += CommunicationOnProcessMessage;
            AdBackgroundWorker simulationWorker = new AdBackgroundWorker();
            simulationWorker.Culture = Thread.CurrentThread.CurrentUICulture;
            simulationWorker.WorkerSupportsCancellation = false;
            simulationWorker.RunWorkerCompleted += SimulationCompleted;
            simulationWorker.DoWork += Simulate;
            messageInThread = new Thread(ProcessInQueue);
            messageInThread.Name = "MessageIn";
            messageOutThread = new Thread(ProcessOutQueue);
            messageOutThread.Name = "MessageOut";

            // Starting at Capability makes the worker's first pass send the capability request.
            state = SimulationState.Capability;
            receivedMessageFromPanel = false;
            receivedMessageQuietCount = 0;
            simulationWorker.RunWorkerAsync();
        }

        /// <summary>
        /// Returns at once. The worker and both queue threads see cancelled on their next pass,
        /// within about one 50 ms sleep, and Simulate then does its own cleanup.
        /// </summary>
        public void Stop()
        {
            communication.OnProcessMessage -= CommunicationOnProcessMessage;

            cancelled = true;
        }

        private void SimulationCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
        }

        /// <summary>
        /// Polls the handshake state every 50 ms until cancelled. States with no case here, such as
        /// the Wait states and Running, just sleep. The replies that end a Wait state arrive
        /// through CommunicationOnProcessMessage, and after Running the work happens on the timers
        /// and queue threads.
        /// </summary>
        private void Simulate(object sender, DoWorkEventArgs e)
        {
            AdBackgroundWorker worker = (AdBackgroundWorker)sender;
            Node.MessageStatus result;
            AdvancedMessage advancedMessage;
            AdvancedPcMessage panelMessage = null;
            connectedNode = null;
            // Both timers start disabled. The tick timer is enabled when the simulation start is
            // requested, and the message watchdog once zone states have been sent.
            Timer tickTimer = new Timer(1000);
            tickTimer.Enabled = false;
            tickTimer.Elapsed += TickTimerElapsed;
            Timer messageTimer = new Timer(2000);
            messageTimer.Enabled = false;
            messageTimer.Elapsed += MessageTimerElapsed;

            messageInThread.Start();
            messageOutThread.Start();

            while (!cancelled)
            {
                // The state is copied once, so the whole pass acts on one value even if the
                // callback changes the field meanwhile.
                SimulationState currentState = state;
                switch (currentState)
                {
                    case SimulationState.Capability:
                        {
                            panelMessage = new AdvancedPcMessage();
                            PanelCapability panelCapability = new PanelCapability(0, 0);
                            panelCapability.PrepareToSend(ref panelMessage);
                            // The lock orders this write against the callback that moves
                            // WaitForCapability on. It is set before sending so the panel's reply
                            // always finds the waiting state.
                            lock (stateLock)
                            {
                                state = SimulationState.WaitForCapability;
                            }
                            communication.AddOutMessage(panelMessage);
                            break;
                        }
                    case SimulationState.ProcessCapability:
                        {
                            // A temporary Node parses the capability reply. Only its CanSimulate
                            // and UserLevel are read, and the flag around the call is cleared
                            // straight after.
                            Node node = new Node();
                            advancedMessage = new AdvancedMessage(message);
                            node.IsProcessingCapability = true;
                            result = node.ProcessMessage(advancedMessage);
                            node.IsProcessingCapability = false;
                            // A reply that parses but cannot simulate is reported as Incompatible
                            // with user level 0. A reply that fails to parse is reported as
                            // InvalidUserLevel with the user level the node read. Both stop the
                            // simulation.
                            if (result == Node.MessageStatus.Ok)
                            {
                                if (node.CanSimulate)
                                {
                                    state = SimulationState.StartSimulation;
                                }
                                else
                                {
                                    //disconnect if the connect device cannot support simulation
                                    cancelled = true;
                                    if (SimulationFailed != null)
                                    {
                                        AdvancedErrorEventArgs error = new AdvancedErrorEventArgs();
                                        error.Reason = AdvancedErrorReason.Incompatible;
                                        error.UserLevel = 0;
                                        SimulationFailed(this, error);
                                    }
                                }
                            }
                            else
                            {
                                cancelled = true;
                                if (SimulationFailed != null)
                                {
                                    AdvancedErrorEventArgs error = new AdvancedErrorEventArgs();
                                    error.Reason = AdvancedErrorReason.InvalidUserLevel;
                                    error.UserLevel = node.UserLevel;
                                    SimulationFailed(this, error);
                                }
                            }
                            break;
                        }
                    case SimulationState.StartSimulation:
                        {
                            panelMessage = new AdvancedPcMessage();
                            StartSimulation simulation = new StartSimulation();
                            simulation.PrepareToSend(ref panelMessage);
                            // Enabled before the reply arrives. TickTimerElapsed sends only in
                            // Running, so ticks before then do nothing.
                            tickTimer.Enabled = true;
                            lock (stateLock)
                            {
                                state = SimulationState.WaitForSimulationStarted;
                            }
                            communication.AddOutMessage(panelMessage);
                            break;
                        }
                    case SimulationState.ProcessSimulationStarted:
                        {
                            // This node outlives the handshake. Its NetworkId is the destination
                            // of every frame from now on, and the panel's own traffic is told
                            // apart by it.
                            connectedNode = new Node();
                            advancedMessage = new AdvancedMessage(message);
                            result = connectedNode.ProcessMessage(advancedMessage);
                            if (result == Node.MessageStatus.Ok)
                            {
                                if (SimulationStarted != null)
                                {
                                    SimulationStarted(this, new EventArgs());
                                }
                                state = SimulationState.ChangeToNetworkProtocol;
                            }
                            else
                            {
                                //disconnect if the message is not identified as an advanced network message
                                cancelled = true;
                                if (SimulationFailed != null)
                                {
                                    AdvancedErrorEventArgs error = new AdvancedErrorEventArgs();
                                    error.Reason = AdvancedErrorReason.InvalidUserLevel;
                                    error.UserLevel = connectedNode.UserLevel;
                                    SimulationFailed(this, error);
                                }
                            }
                            break;
                        }
                    // The protocol change comes after SimulationStarted has been raised. From here
                    // on no Wait state is active, so every incoming frame goes to the in-queue.
                    case SimulationState.ChangeToNetworkProtocol:
                        {
                            AdvancedNetworkProtocol protocol = new AdvancedNetworkProtocol();
                            communication.ChangeProtocol(protocol);
                            state = SimulationState.SendZoneStates;
                            break;
                        }
                    case SimulationState.SendZoneStates:
                        {
                            // Running is set before the zone states are queued, so the tick timer
                            // may already add no-more-messages frames in between them.
                            state = SimulationState.Running;
                            SendOffNormalZoneStates(mainSession);
                            messageTimer.Enabled = true;
                            break;
                        }
                }
                Thread.Sleep(50);
            }
            // Runs only after the loop ends. Timers are stopped and disposed, queued frames in
            // both directions are dropped, and Idle makes IsRunning false.
            tickTimer.Enabled = false;
            messageTimer.Enabled = false;
            tickTimer.Dispose();
            messageTimer.Dispose();

            connectedNode = null;
            messageOutQueue.Clear();
            messageInQueue.Clear();
            state = SimulationState.Idle;
        }

        /// <summary>
        /// Runs every two seconds once Running is reached, as a watchdog on panel traffic. Any
        /// contains_NO_MORE_MESSAGES in a period resets the count. Eleven quiet periods in a row,
        /// about 22 seconds, exceed 10 and disconnect the link and stop the simulation.
        /// </summary>
        private void MessageTimerElapsed(object sender, ElapsedEventArgs e)
        {
            if (!receivedMessageFromPanel)
            {
                receivedMessageQuietCount++;
                if (receivedMessageQuietCount > 10)
                {
                    //give up
                    communication.Disconnect();
                    Stop();
                    return;
                }
            }
            else
            {
                receivedMessageQuietCount = 0;
                receivedMessageFromPanel = false;
            }
        }

        /// <summary>
        /// Every second while Running, sends a lone no-more-messages frame as node 0, through the
        /// tick session so it does not share a session with the UI or message threads.
        /// </summary>
        private void TickTimerElapsed(object sender, ElapsedEventArgs e)
        {
            if (state == SimulationState.Running)
            {
                SendContainsNoMoreMessages(tickSession);
            }
        }

        /// <summary>
        /// For each Oid found, the point's visible state comes from its configured Action and its
        /// state from that visible state, and the point is saved. Unknown Oids are skipped.
        /// Disabled points change in the database but send nothing.
        /// </summary>
        public void SimulateActivate(List<int> oids)
        {
            IndexedItem node = null;
            foreach (int oid in oids)
            {
                DevExpress.Data.Filtering.CriteriaOperator criteria;
                // The criteria is parsed from the integer Oid, so each id is one database lookup.
                criteria = DevExpress.Data.Filtering.CriteriaOperator.Parse("Oid = " + oid.ToString());
                PointDetail point = mainSession.FindObject<PointDetail>(criteria);

                if (point != null)
                {
                    node = point.Item;
                    point.VisibleState = (byte)Domain.Point.GetVisibleState(point.Action);
                    point.State = (byte)Domain.Point.GetPointState(point.VisibleState);
                    point.EquivalentZoneCondition = ConstructEquivalentZoneCondition(point);
                    // Saving before UpdateZoneState lets its query over the zone's points read the
                    // new state.
                    point.Save();
                    point.Reload();
                    if (point.Enabled)
                    {
                        UpdateZoneState(point.Zone);
                        SendZoneState(mainSession, point.Zone);
                        SendContainsNewPointAlarm(mainSession, point, point.NodeId);
                        // Control keys are sent only for the fire alarm, FSD door open,
                        // supervisory and security visible states. Other activations send just the
                        // zone state and the new alarm.
                        if (point.VisibleState == (byte) Domain.Point.VisibleState.FireAlarm ||
                            point.VisibleState == (byte) Domain.Point.VisibleState.FSDDoorOpen ||
                            point.VisibleState == (byte) Domain.Point.VisibleState.SupervisoryAlarm ||
                            point.VisibleState == (byte) Domain.Point.VisibleState.SecurityAlert)
                        {
                            SendContainsControlKeys(mainSession, point, point.NodeId);
                        }
                    }
                }
            }
            // Only the item of the last point found, and that item's parent, are flagged
            // OffNormal, whichever points came before.
            if (node != null)
            {
                node.OffNormal = true;
                node.Save();
                node.Parent.OffNormal = true;
                node.Parent.Save();
            }
        }

        /// <summary>
        /// Same flow as SimulateActivate, but the point is forced into Fault with the DeviceFault
        /// visible state. Only the zone state is sent, with no alarm or control keys.
        /// </summary>
        public void SimulateFault(List<int> oids)
        {
            IndexedItem node = null;
            foreach (int oid in oids)
            {
                DevExpress.Data.Filtering.CriteriaOperator criteria;
                criteria = DevExpress.Data.Filtering.CriteriaOperator.Parse("Oid = " + oid.ToString());
                PointDetail point = mainSession.FindObject<PointDetail>(criteria);

                if (point != null)
                {
                    node = point.Item;
                    point.State = (byte) Domain.Point.PointState.Fault;
                    point.VisibleState = (byte) Domain.Point.VisibleState.DeviceFault;
                    point.EquivalentZoneCondition = ConstructEquivalentZoneCondition(point);
                    point.Save();
                    point.Reload();
                    if (point.Enabled)
                    {
                        UpdateZoneState(point.Zone);
                        SendZoneState(mainSession, point.Zone);
                    }
                }
            }
            if (node != null)
            {
                node.OffNormal = true;
                node.Save();
                node.Parent.OffNormal = true;
                node.Parent.Save();
            }
        }

        /// <summary>
        /// Resets each point to Normal and sends its zone state if it is enabled. Unlike
        /// SimulateActivate and SimulateFault, no item is marked or unmarked as OffNormal.
        /// </summary>
        public void SimulateNormal(List<int> oids)
        {
            foreach (int oid in oids)
            {
                DevExpress.Data.Filtering.CriteriaOperator criteria;
                criteria = DevExpress.Data.Filtering.CriteriaOperator.Parse("Oid = " + oid.ToString());
                PointDetail point = mainSession.FindObject<PointDetail>(criteria);

                if (point != null)
                {
                    IndexedItem node = point.Item;
                    point.State = (byte) Domain.Point.PointState.Normal;
                    point.VisibleState = (byte) Domain.Point.VisibleState.Normal;
                    point.EquivalentZoneCondition = ConstructEquivalentZoneCondition(point);
                    point.Save();
                    point.Reload();
                    if (point.Enabled)
                    {
                        UpdateZoneState(point.Zone);
                        SendZoneState(mainSession, point.Zone);
                    }
                }
            }
        }

        /// <summary>
        /// Disables each point whatever its current state, and sends its point record before the
        /// zone state so the panel sees the disabled flag. The zone is recalculated even though the
        /// point is now disabled.
        /// </summary>
        public void SimulateDisable(List<int> oids)
        {
            foreach (int oid in oids)
            {
                DevExpress.Data.Filtering.CriteriaOperator criteria;
                criteria = DevExpress.Data.Filtering.CriteriaOperator.Parse("Oid = " + oid.ToString());
                PointDetail point = mainSession.FindObject<PointDetail>(criteria);

                if (point != null)
                {
                    point.Enabled = false;
                    point.State = (byte) Domain.Point.PointState.Disabled;
                    point.EquivalentZoneCondition = ConstructEquivalentZoneCondition(point);
                    point.Save();
                    point.Reload();

                    SendContainsPointCv(mainSession, point, point.NodeId);
                    UpdateZoneState(point.Zone);
                    SendZoneState(mainSession, point.Zone);
                }
            }
        }

        public void SimulateEnable(List<int> oids)
        {
            foreach (int oid in oids)
            {
                DevExpress.Data.Filtering.CriteriaOperator criteria;
                criteria = DevExpress.Data.Filtering.CriteriaOperator.Parse("Oid = " + oid.ToString());
                PointDetail point = mainSession.FindObject<PointDetail>(criteria);

                if (point != null)
                {
                    point.Enabled = true;
                    // The state is rebuilt from the kept visible state. A point that was in alarm
                    // before being disabled comes back in alarm.
                    point.State = (byte) Domain.Point.GetPointState(point.VisibleState);
                    point.EquivalentZoneCondition = ConstructEquivalentZoneCondition(point);
                    point.Save();
                    point.Reload();

                    SendContainsPointCv(mainSession, point, point.NodeId);
                    UpdateZoneState(point.Zone);
                    SendZoneState(mainSession, point.Zone);
                }
            }
        }

        /// <summary>
        /// Points on the connected node are left alone. connectedNode must be set, so this works
        /// only during a simulation.
        /// </summary>
        public void ClearAll()
        {
            List<ushort> zones = new List<ushort>();
            XPQuery<PointDetail> pointDetails = new XPQuery<PointDetail>(mainSession);
            // Picks every point that is off normal or disabled, and returns each one to enabled
            // and Normal.
            var clearAll = from point in pointDetails where point.NodeId != connectedNode.NodeId && (point.State != (byte)Domain.Point.PointState.Normal || point.Enabled == false) select point;
            foreach (PointDetail point in clearAll)
            {
                point.State = (byte)Domain.Point.PointState.Normal;
                point.VisibleState = (byte)Domain.Point.VisibleState.Normal;
                point.Enabled = true;
                point.EquivalentZoneCondition = ConstructEquivalentZoneCondition(point);
                point.Save();
                point.Reload();

                // The zone is recalculated once per cleared point, but its state is sent once per
                // distinct zone after the loop. For example, three points in zone 5 give three
                // recalculations and one message.
                UpdateZoneState(point.Zone);
                if (!zones.Contains(point.Zone))
                {
                    zones.Add(point.Zone);
                }
            }
            foreach (ushort zone in zones)
            {
                SendZoneState(mainSession, zone);
            }
        }

        /// <summary>
        /// Clears alarm-type states only. Device faults and disabled points are kept.
        /// </summary>
        public void ClearActive()
        {
            List<ushort> zones = new List<ushort>();
            XPQuery<PointDetail> pointDetails = new XPQuery<PointDetail>(mainSession);
            var clearActive = from point in pointDetails where point.NodeId != connectedNode.NodeId && (point.State != (byte)Domain.Point.PointState.Normal && point.VisibleState != (byte)Domain.Point.VisibleState.DeviceFault && point.Enabled == true) select point;
            foreach (PointDetail point in clearActive)
            {
                point.State = (byte)Domain.Point.PointState.Normal;
                point.VisibleState = (byte)Domain.Point.VisibleState.Normal;
                point.EquivalentZoneCondition = ConstructEquivalentZoneCondition(point);
                point.Save();
                point.Reload();

                UpdateZoneState(point.Zone);
                if (!zones.Contains(point.Zone))
                {
                    zones.Add(point.Zone);
                }
            }
            foreach (ushort zone in zones)
            {
                SendZoneState(mainSession, zone);
            }
        }
        /// <summary>
        /// Clears only points that are in Fault and show the DeviceFault visible state, which is
        /// what SimulateFault sets.
        /// </summary>
        public void ClearFault()
        {
            List<ushort> zones = new List<ushort>();
            XPQuery<PointDetail> pointDetails = new XPQuery<PointDetail>(mainSession);
            var clearFault = from point in pointDetails where point.NodeId != connectedNode.NodeId && (point.State == (byte)Domain.Point.PointState.Fault && point.VisibleState == (byte)Domain.Point.VisibleState.DeviceFault) select point;
            foreach (PointDetail point in clearFault)
            {
                point.State = (byte)Domain.Point.PointState.Normal;
                point.VisibleState = (byte)Domain.Point.VisibleState.Normal;
                point.EquivalentZoneCondition = ConstructEquivalentZoneCondition(point);
                point.Save();
                point.Reload();

                UpdateZoneState(point.Zone);
                if (!zones.Contains(point.Zone))
                {
                    zones.Add(point.Zone);
                }
            }
            foreach (ushort zone in zones)
            {
                SendZoneState(mainSession, zone);
            }
        }
        /// <summary>
        /// Re-enables points whose state is Disabled. Their state is rebuilt from the kept visible
        /// state, as in SimulateEnable.
        /// </summary>
        public void ClearDisabled()
        {
            List<ushort> zones = new List<ushort>();
            XPQuery<PointDetail> pointDetails = new XPQuery<PointDetail>(mainSession);
            var clearDisabled = from point in pointDetails where point.NodeId != connectedNode.NodeId && point.State == (byte)Domain.Point.PointState.Disabled select point;
            foreach (PointDetail point in clearDisabled)
            {
                point.State = (byte)Domain.Point.GetPointState(point.VisibleState);
                point.Enabled = true;
                point.EquivalentZoneCondition = ConstructEquivalentZoneCondition(point);
                point.Save();
                point.Reload();

                UpdateZoneState(point.Zone);
                if (!zones.Contains(point.Zone))
                {
                    zones.Add(point.Zone);
                }
            }
            foreach (ushort zone in zones)
            {
                SendZoneState(mainSession, zone);
            }
        }

        /// <summary>
        /// False while no panel is connected.
        /// </summary>
        public bool IsConnectedNode(byte nodeId)
        {
            Boolean result = false;
            if (connectedNode != null)
            {
                result = connectedNode.NetworkId == nodeId;
            }
            return result;
        }

        public bool OffNormal(object dataRecord)
        {
            return false;
        }

        /// <summary>
        /// Answers an event request from the panel. It looks up the points at the given node, loop,
        /// address and sub-address, and replies only where the stored state differs from what the
        /// panel reported. A match sends nothing.
        /// </summary>
        private void SendContainsEventState(Session session, ContainsEventReqd containsEventRequired)
        {
            System.Console.WriteLine("SendContainsEventState {0} {1} {2} {3} {4}", containsEventRequired.Node, containsEventRequired.Loop, containsEventRequired.Address, containsEventRequired.SubAddress, containsEventRequired.State);
            XPQuery<PointDetail> pointDetails = new XPQuery<PointDetail>(session);
            var query = from point in pointDetails where point.NodeId == containsEventRequired.Node && point.Loop == containsEventRequired.Loop && point.Address == containsEventRequired.Address && point.SubAddress == containsEventRequired.SubAddress select point;
            foreach (PointDetail point in query)
            {
                if (point.State != containsEventRequired.State)
                {
                    ContainsEventState containsEventState = new ContainsEventState();
                    containsEventState.Node = point.NodeId;
                    containsEventState.Loop = point.Loop;
                    containsEventState.Address = point.Address;
                    containsEventState.SubAddress = point.SubAddress;
                    containsEventState.State = point.State;
                    SendMessage(session, point.NodeId, containsEventState);
                }
            }
        }

        /// <summary>
        /// Sends the state of every zone under every top-level item except the one numbered as the
        /// connected panel, in ascending item number. Each item's zones go in one SendMessages
        /// call, so a large item can span several frames.
        /// </summary>
        private void SendOffNormalZoneStates(Session session)
        {
            List<object> zones = new List<object>();
            XPQuery<IndexedItem> keyValues = new XPQuery<IndexedItem>(session);
            // Only top-level items are walked here. Zones hang off their loop children, as
            // AddNodeData builds them.
            var keys = from item in keyValues where item.Number != connectedNode.NetworkId && item.Parent == null orderby item.Number select item;
            foreach (IndexedItem node in keys)
            {
                zones.Clear();
                foreach (IndexedItem child in node.Children)
                {
                    foreach (ZoneDetail zoneDetail in child.Zones)
                    {
                        ContainsZoneState containsZoneState = new ContainsZoneState();
                        containsZoneState.Zone = zoneDetail.Number;
                        containsZoneState.State = zoneDetail.State;
                        // Options is 3 (0 + 1 + 2), the same value SendZoneState uses.
                        containsZoneState.Options = 0 + 1 + 2;
                        containsZoneState.MagicNumber = zoneDetail.MagicNumber;
                        zones.Add(containsZoneState);
                    }
                }
                SendMessages(session, node.Number, zones);
            }
        }

        /// <summary>
        /// Sends one zone's state as if from the zone's own node. It always queries mainSession. A
        /// zone that belongs to the connected panel is dropped by SendMessages.
        /// </summary>
        private void SendZoneState(Session session, ushort zoneNumber)
        {
            XPQuery<ZoneDetail> zones = new XPQuery<ZoneDetail>(mainSession);
            var zoneState = from zone in zones where zone.Number == zoneNumber select zone;
            foreach (ZoneDetail zone in zoneState)
            {
                ContainsZoneState containsZoneState = new ContainsZoneState();
                containsZoneState.Zone = zoneNumber;
                containsZoneState.State = zone.State;
                containsZoneState.MagicNumber = zone.MagicNumber;
                containsZoneState.Options = 0 + 1 + 2;
                SendMessage(session, zone.NodeId, containsZoneState);
            }
        }

        /// <summary>
        /// The name is set by AddZoneData, or stays empty when the file had no matching zone entry.
        /// </summary>
        private void SendZoneText(Session session, ushort zoneNumber)
        {
            XPQuery<ZoneDetail> zones = new XPQuery<ZoneDetail>(session);
            XPQuery<IndexedItem> nodes = new XPQuery<IndexedItem>(session);
            var zoneText = from zone in zones where zone.Number == zoneNumber select zone;
            foreach (ZoneDetail zone in zoneText)
            {
                ContainsZoneText containsZoneText = new ContainsZoneText();
                containsZoneText.Zone = zoneNumber;
                containsZoneText.Text = zone.Name;
                // The text is sent once for each top-level item whose number matches the zone's
                // node. No match means nothing is sent.
                var zoneNode = from node in nodes where node.Number == zone.NodeId && node.Parent == null select node;
                foreach (IndexedItem node in zoneNode)
                {
                    SendMessage(session, node.Number, containsZoneText);
                }
            }
        }

        /// <summary>
        /// Echoes the request's zone, start index, condition bytes and direction, and adds the
        /// found index.
        /// </summary>
        private void SendContainsAnswerToSearchIndex(Session session, RequestSearchForIndex request, byte nodeId, ushort pointIndex)
        {
            ContainsAnswerToSearchIndex containsAnswerToSearchIndexOld = new ContainsAnswerToSearchIndex();
            containsAnswerToSearchIndexOld.Zone = request.Zone;
            containsAnswerToSearchIndexOld.StartIndex = request.StartIndex;
            containsAnswerToSearchIndexOld.ConditionByte1 = request.ConditionByte1;
            containsAnswerToSearchIndexOld.ConditionByte2 = request.ConditionByte2;
            containsAnswerToSearchIndexOld.ConditionByte3 = request.ConditionByte3;
            containsAnswerToSearchIndexOld.ConditionByte4 = request.ConditionByte4;
            containsAnswerToSearchIndexOld.SearchDirection = request.SearchDirection;
            containsAnswerToSearchIndexOld.PointIndex = pointIndex;
            // Index 0 is the "not found" result of the condition search. The status then gets bit
            // 0x01 added to the requested supplemental byte, so 0x10 becomes 0x11.
            if (pointIndex != 0)
            {
                containsAnswerToSearchIndexOld.Status = request.RequestSupplemental;
            }
            else
            {
                containsAnswerToSearchIndexOld.Status = (byte)(request.RequestSupplemental | 0x01);
            }

            SendMessage(session, nodeId, containsAnswerToSearchIndexOld);

            // A follow-up point record is sent for the found index. Imported points start at index
            // 1, so a "not found" answer normally has no point behind it.
            PointDetail pointDetail = SearchForPoint(messageInSession, request.Zone, pointIndex);
            if (pointDetail != null)
            {
                SendContainsPointCv(session, pointDetail, pointDetail.NodeId);
                System.Console.WriteLine("Address {0}.{1} State {2}", pointDetail.Address, pointDetail.SubAddress, pointDetail.State);
            }
        }

        /// <summary>
        /// Index 0 marks a placeholder or "not found" point, so no record is sent for it.
        /// </summary>
        private void SendContainsPointCv(Session session, PointDetail pointDetail, byte nodeId)
        {
            if (pointDetail.PointIndex != 0)
            {
                ContainsPointCv cv = new ContainsPointCv();
                cv.Index = pointDetail.PointIndex;
                cv.NodeId = nodeId;
                cv.SectorId = pointDetail.SectorId;
                cv.Measurement = pointDetail.Measurement;
                cv.Properties = pointDetail.Properties;
                cv.Action = pointDetail.Action;
                cv.Zone = pointDetail.Zone;
                cv.Loop = pointDetail.Loop;
                cv.Address = pointDetail.Address;
                cv.SubAddress = pointDetail.SubAddress;
                cv.DeviceCount = 0;
                cv.VisibleState = pointDetail.VisibleState;
                cv.EngineeringValue = 0;
                cv.StateCategory = pointDetail.State;
                cv.Disabled = !pointDetail.Enabled;
                cv.SensitivityMode = 0;
                // DeviceFlags is 0x01 exactly when the point has a non-zero detector number.
                if (pointDetail.DetectorNumber != 0)
                {
                    cv.DeviceFlags = 0x01;
                }
                else
                {
                    cv.DeviceFlags = 0x00;
                }
                cv.Text = pointDetail.LocationText;
                cv.DetectorNumber = pointDetail.DetectorNumber;
                cv.MeasurementVariant = 0;
                cv.AlarmVariant = 0;
                cv.ProtocolSummary = 0;
                cv.ReEnableTimeByte1 = 0;
                cv.ReEnableTimeByte2 = 0;
                cv.ReEnableTimeByte3 = 0;
                cv.ReEnableTimeByte4 = 0;

                SendMessage(session, nodeId, cv);
            }
        }
        /// <summary>
        /// Carries the same fields as SendContainsPointCv, sent when a point is activated.
        /// </summary>
        private void SendContainsNewPointAlarm(Session session, PointDetail pointDetail, byte nodeId)
        {
            if (pointDetail.PointIndex != 0)
            {
                ContainsNewPointAlarm cv = new ContainsNewPointAlarm();
                cv.Index = pointDetail.PointIndex;
                cv.NodeId = nodeId;
                cv.SectorId = pointDetail.SectorId;
                cv.Measurement = pointDetail.Measurement;
                cv.Properties = pointDetail.Properties;
                cv.Action = pointDetail.Action;
                cv.Zone = pointDetail.Zone;
                cv.Loop = pointDetail.Loop;
                cv.Address = pointDetail.Address;
                // The alarm message reports the sub-address one higher than stored. The byte cast
                // wraps, so 255 becomes 0.
                cv.SubAddress = (byte)(pointDetail.SubAddress + 1);
                cv.DeviceCount = 0;
                cv.VisibleState = pointDetail.VisibleState;
                cv.EngineeringValue = 0;
                cv.StateCategory = pointDetail.State;
                cv.Disabled = !pointDetail.Enabled;
                cv.SensitivityMode = 0;
                if (pointDetail.DetectorNumber != 0)
                {
                    cv.DeviceFlags = 0x01;
                }
                else
                {
                    cv.DeviceFlags = 0x00;
                }
                cv.Text = pointDetail.LocationText;
                cv.DetectorNumber = pointDetail.DetectorNumber;
                cv.MeasurementVariant = 0;
                cv.AlarmVariant = 0;
                cv.ProtocolSummary = 0;
                cv.ReEnableTimeByte1 = 0;
                cv.ReEnableTimeByte2 = 0;
                cv.ReEnableTimeByte3 = 0;
                cv.ReEnableTimeByte4 = 0;

                SendMessage(session, nodeId, cv);
            }
        }

        /// <summary>
        /// HomeZone is the PanelZone of the top-level item whose number is nodeId, or 0 if there is
        /// none. The key is chosen from the point's visible state.
        /// </summary>
        private void SendContainsControlKeys(Session session, PointDetail pointDetail, byte nodeId)
        {
            ushort panelZone = 0;
            XPQuery<IndexedItem> queryNode = new XPQuery<IndexedItem>(mainSession);
            var getNode = from item in queryNode where item.Number == nodeId && item.Parent == null select item;
            foreach (IndexedItem indexedItem in getNode)
            {
                panelZone = indexedItem.PanelZone;
            }

            ContainsControlKeys containsControlKeys = new ContainsControlKeys();
            containsControlKeys.TargetNode = 0;
            containsControlKeys.Keys = (byte)ControlKey.GetKey((Advanced.Domain.Point.VisibleState)pointDetail.VisibleState);
            containsControlKeys.HomeZone = panelZone;
            SendMessage(session, nodeId, containsControlKeys);
        }
        private void SendContainsNoMoreMessages(Session session)
        {
            ContainsNoMoreMessages containsNoMoreMessages = new ContainsNoMoreMessages();
            SendMessage(session, 0, containsNoMoreMessages);
        }

        /// <summary>
        /// Wraps one message in a list, so every send goes through the same framing and ends with a
        /// no-more-messages item.
        /// </summary>
        private void SendMessage(Session session, byte sendingNodeId, object message)
        {
            List<object> myList = new List<object>();
            myList.Add(message);
            SendMessages(session, sendingNodeId, myList);
        }

        /// <summary>
        /// Packs messages into frames as if sent by sendingNodeId. Nothing is sent without a
        /// connected panel, or when the sender is the panel itself. Every frame ends with a
        /// ContainsNoMoreMessages item, and an empty list gives a frame holding only that item.
        /// </summary>
        private void SendMessages(Session session, byte sendingNodeId, List<object> messages)
        {
            byte sectorId;
            NetworkFrame networkFrame = null;
            ContainsNoMoreMessages containsNoMoreMessages;
            NetworkMessage messageItem;
            int count = 0;
            NetworkMessage[] messageList;
            NetworkMessages networkMessages;
            if (connectedNode != null && sendingNodeId != connectedNode.NetworkId)
            {
                messageList = new NetworkMessage[0];
                networkMessages = new NetworkMessages();
                // The sector is looked up once and shared by every frame of this batch.
                sectorId = GetSectorId(session, sendingNodeId);
                networkFrame = CreateNetworkFrame(sendingNodeId, sectorId);

                foreach (object message in messages)
                {
                    messageItem = new NetworkMessage();
                    messageItem.Item = message;
                    Array.Resize(ref messageList, count + 1);
                    messageList[count] = messageItem;
                    count++;
                    // The size check runs after a message is added, so a frame can go over 60 by
                    // its last message. With three 25-byte messages the total reaches 75 on the
                    // third. The frame holds all three plus the terminator, and the final block
                    // then adds a second frame holding only a terminator.
                    if (DataLength(messageList) > 60)
                    {
                        containsNoMoreMessages = new ContainsNoMoreMessages();
                        messageItem = new NetworkMessage();
                        messageItem.Item = containsNoMoreMessages;
                        Array.Resize(ref messageList, count + 1);
                        messageList[count] = messageItem;
                        // Resetting count starts the next frame's list. The next Array.Resize
                        // makes a new one-element array whose first slot is then overwritten,
                        // and a new networkMessages is created, so queued frames keep their contents.
                        count = 0;
                        networkMessages.Items = messageList;
                        networkFrame.Items = new NetworkMessages[1];
                        networkFrame.Items[0] = networkMessages;
                        lock (outQueueLock)
                        {
                            messageOutQueue.Enqueue(networkFrame);
                        }
                        networkMessages = new NetworkMessages();
                        networkFrame = CreateNetworkFrame(sendingNodeId, sectorId);
                        // Pauses between full frames, so a long batch holds up the calling thread
                        // for 50 ms per frame.
                        Thread.Sleep(50);
                    }
                }
                containsNoMoreMessages = new ContainsNoMoreMessages();
                messageItem = new NetworkMessage();
                messageItem.Item = containsNoMoreMessages;
                Array.Resize(ref messageList, count + 1);
                messageList[count] = messageItem;

                networkMessages.Items = messageList;
                networkFrame.Items = new NetworkMessages[1];
                networkFrame.Items[0] = networkMessages;
                lock (outQueueLock)
                {
                    messageOutQueue.Enqueue(networkFrame);
                }
            }
        }

        /// <summary>
        /// Adds up MyLength over the whole list each time, so the cost grows with each message
        /// added to a frame.
        /// </summary>
        private int DataLength(NetworkMessage[] messageList)
        {
            int length = 0;
            foreach (NetworkMessage networkMessage in messageList)
            {
                length += networkMessage.MyLength;
            }
            return length;
        }

        /// <summary>
        /// Every frame is addressed to the connected panel and carries the simulated node as both
        /// station and node id. The fixed SequenceNumber is 0; TransmitSequenceNumber, taken from
        /// the shared counter, is what changes between frames.
        /// </summary>
        private NetworkFrame CreateNetworkFrame(int sendingNodeId, byte sendingSectorId)
        {
            NetworkFrame result = new NetworkFrame();
            result.FrameType = frameType.BACNET_DATA_NOT_EXPECTING_REPLY;
            result.DestinationAddress = Convert.ToByte(connectedNode.NetworkId);
            result.ThisStation = Convert.ToByte(sendingNodeId);
            result.SequenceNumber = 0;
            result.SectorId = sendingSectorId;
            result.NodeId = Convert.ToByte(sendingNodeId);
            // The post-increment under the lock gives each frame, from any thread, its own
            // consecutive value.
            lock (sequenceLock)
            {
                result.TransmitSequenceNumber = transmitSequenceNumber++.Value;
            }

            return result;
        }

        /// <summary>
        /// Runs on the communication service's thread. A reply that ends a Wait state is kept only
        /// in the message field. Any other traffic is queued for the in-queue thread.
        /// </summary>
        private void CommunicationOnProcessMessage(object sender, MemoryStream message)
        {
            this.message = message;
            // The state test is made outside the lock; only the change of state takes stateLock.
            if (state == SimulationState.WaitingForIdentity)
            {
                lock (stateLock)
                {
                    state = SimulationState.ProcessIdentity;
                }
            }
            else if (state == SimulationState.WaitForCapability)
            {
                lock (stateLock)
                {
                    state = SimulationState.ProcessCapability;
                }
            }
            else if (state == SimulationState.WaitForSimulationStarted)
            {
                lock (stateLock)
                {
                    state = SimulationState.ProcessSimulationStarted;
                }
            }
            else
            {
                lock (inQueueLock)
                {
                    messageInQueue.Enqueue(message);
                }
            }

        }

        /// <summary>
        /// Handles one queued frame every 50 ms, through messageInSession. The count is read
        /// without the lock, and only the dequeue is locked.
        /// </summary>
        private void ProcessInQueue()
        {
            MemoryStream networkFrame = null;

            while (!cancelled)
            {
                if (messageInQueue.Count() > 0)
                {
                    lock (inQueueLock)
                    {
                        networkFrame = messageInQueue.Dequeue();
                    }
                    ProcessMessages(messageInSession, networkFrame);
                }
                Thread.Sleep(50);
            }
        }

        /// <summary>
        /// Hands one queued frame to the communication service every 50 ms, in the order
        /// SendMessages queued them.
        /// </summary>
        private void ProcessOutQueue()
        {
            object message = null;

            while (!cancelled)
            {
                if (messageOutQueue.Count() > 0)
                {
                    lock (outQueueLock)
                    {
                        message = messageOutQueue.Dequeue();
                    }
                    communication.AddOutMessage(message);
                }
                Thread.Sleep(50);
            }
        }

        /// <summary>
        /// Cuts the 8-byte header and the last 2 bytes off the frame, then splits the rest into
        /// messages. A 20-byte frame leaves bytes 8 to 17. Frames shorter than 10 bytes give no
        /// messages.
        /// </summary>
        public void ProcessMessages(Session session, MemoryStream message)
        {
            MemoryStream j1939Message = new MemoryStream();
            MemoryStream messageData = new MemoryStream();
            if (message.Length >= 10)
            {
                j1939Message.Write(message.GetBuffer(), 8, (int)message.Length - 10);
            }

            byte[] j1939Data = j1939Message.ToArray();
            bool end = false;
            int messageIndex = 0;
            while (!end)
            {
                messageData = new MemoryStream();
                // Each message gives its own total length in its second byte. For the data 05 03
                // AA 07 02, the first message is 05 03 AA and the next is 07 02. Splitting stops
                // at a zero length or at a length that would run past the end.
                if (messageIndex < j1939Data.Length - 1)
                {
                    int messageLength = j1939Data[messageIndex + 1];
                    if (messageLength > 0 && messageIndex + messageLength <= j1939Data.Length)
                    {
                        messageData.Write(j1939Data, messageIndex, messageLength);
                        messageIndex += messageLength;
                        ProcessMessage(session, messageData);
                    }
                    else
                    {
                        end = true;
                    }
                }
                else
                {
                    end = true;
                }

            }
        }

        /// <summary>
        /// The first byte picks the handler. Any exception while parsing or answering is caught and
        /// ignored, and the remaining messages of the frame are still processed.
        /// </summary>
        public void ProcessMessage(Session session, MemoryStream messageData)
        {
            try
            {
                networkMessageId messageId = (networkMessageId)messageData.ToArray()[0];

                switch (messageId)
                {
                    case networkMessageId.contains_EVENT_REQD:
                    {
                        ContainsEventReqd containsEventRequired = new ContainsEventReqd(messageData);
                        SendContainsEventState(session, containsEventRequired);
                        break;
                    }
                    // Feeds the watchdog in MessageTimerElapsed. Any such message counts as the
                    // panel being alive.
                    case networkMessageId.contains_NO_MORE_MESSAGES:
                        {
                            receivedMessageFromPanel = true;
                            break;
                        }
                    case networkMessageId.contains_REQUEST:
                        {
                            MemoryStream requestData = new MemoryStream();
                            // The id and length bytes are removed, so ProcessRequest sees the
                            // request id as the first byte.
                            requestData.Write(messageData.GetBuffer(), 2, (int)messageData.Length - 2);
                            ProcessRequest(session, requestData);
                            break;
                        }
                    // These kinds are recognised but deliberately ignored.
                    case networkMessageId.contains_EVENT_STATE:
                        {
                            break;
                        }
                    case networkMessageId.contains_OUTPUT_ACTIVATED_BY_BMS:
                        {
                            break;
                        }
                    case networkMessageId.contains_APP_DATA:
                        {
                            break;
                        }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// The first byte selects the request. Unknown ids are ignored, and no reply is sent for
        /// them.
        /// </summary>
        private void ProcessRequest(Session session, MemoryStream requestMessage)
        {
            requestMessageId messageId = (requestMessageId)requestMessage.ToArray()[0];

            switch (messageId)
            {
                case requestMessageId.request_ZONE_TEXT:
                    {
                        RequestZoneText zoneText = new RequestZoneText(requestMessage);
                        // Zone 0 gets no text reply.
                        if (zoneText.Zone > 0)
                        {
                            SendZoneText(session, zoneText.Zone);
                        }
                        break;
                    }
                case requestMessageId.request_POINT_CV_BY_INDEX:
                    {
                        RequestPointCvByIndex pointSearch = new RequestPointCvByIndex(requestMessage);
                        System.Console.WriteLine("request_POINT_CV_BY_INDEX {0}, {1}", pointSearch.Zone, pointSearch.Index);
                        // The exact lookup uses messageInSession, whatever session was passed in.
                        // No reply is sent if the point does not exist.
                        PointDetail pointDetail = SearchForPoint(messageInSession, pointSearch.Zone, pointSearch.Index);
                        if (pointDetail != null)
                        {
                            SendContainsPointCv(session, pointDetail, pointDetail.NodeId);
                            System.Console.WriteLine("ANSWER request_POINT_CV_BY_INDEX {0}, {1}", pointDetail.PointIndex, pointDetail.NodeId);
                        }

                        break;
                    }
                // The condition search never returns null, so every search request gets an answer,
                // with index 0 when nothing matched.
                case requestMessageId.request_SEARCH_FOR_INDEX:
                    {
                        RequestSearchForIndex pointSearch = new RequestSearchForIndex(requestMessage);
                        PointDetail pointDetail = SearchForPoint(session, pointSearch.Zone, pointSearch.StartIndex, pointSearch.Condition, pointSearch.SearchDirection);
                        if (pointDetail != null)
                        {
                            SendContainsAnswerToSearchIndex(session, pointSearch, pointDetail.NodeId, pointDetail.PointIndex);
                            System.Console.WriteLine("ANSWER request_SEARCH_FOR_INDEX {0}, {1}", pointSearch.Zone, pointDetail.PointIndex);
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// Imports the file on a background worker. Progress and completion come back through
        /// ProgressChanged and LoadFileComplete.
        /// </summary>
        public void LoadFile(NCFFile ncfFile)
        {
            this.ncfFile = ncfFile;

            AdBackgroundWorker backgroundWorker = new AdBackgroundWorker();
            backgroundWorker.Culture = Thread.CurrentThread.CurrentUICulture;
            backgroundWorker.WorkerSupportsCancellation = false;
            backgroundWorker.DoWork += LoadNCFFile;
            backgroundWorker.ProgressChanged += LoadFileProgressChanged;
            backgroundWorker.RunWorkerCompleted += LoadFileRunWorkerCompleted;
            backgroundWorker.WorkerReportsProgress = true;
            backgroundWorker.RunWorkerAsync();
        }

        private void LoadFileRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (LoadFileComplete != null)
            {
                FileLoadedEventArgs args = new FileLoadedEventArgs();
                args.Cancelled = e.Cancelled;
                // Success means the import finished without an exception. Cancelled is always
                // false here because the worker does not support cancellation.
                args.Success = e.Error == null;
                args.FileName = ncfFile.Name;
                LoadFileComplete(this, args);
            }
        }

        /// <summary>
        /// Existing site items are deleted and purged before import, so a load replaces the site.
        /// Nodes are added first, because AddZoneData only names zones that AddNodeData created.
        /// </summary>
        private void LoadNCFFile(object sender, DoWorkEventArgs e)
        {
            int itemsCompleted = 0;
            AdBackgroundWorker worker = (AdBackgroundWorker) sender;
            mainSession.Delete(siteItems);
            mainSession.PurgeDeletedObjects();
            // itemsCompleted is shared by both steps, so progress runs from 0 to 100 over nodes
            // plus zones. With 3 nodes and 7 zones, the nodes reach 30% and the zones take it to
            // 100%.
            AddNodeData(ncfFile, worker, ref itemsCompleted);
            AddZoneData(ncfFile, worker, ref itemsCompleted);
            siteItems.Reload();
        }

        private void LoadFileProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (ProgressChanged != null)
            {
                ProgressChanged(this, e);
            }
        }

        /// <summary>
        /// Packs eight flags into the low byte, bit 0 first. The file node argument is not read.
        /// For example, InputDevice and AnalogDevice with InputTrigger 2 give 0x0001 | 0x0004 |
        /// 0x0080 = 0x0085.
        /// </summary>
        private UInt16 SetPointProperties(FileNode node, FilePoint point)
        {
            System.Collections.BitArray pointProperties = new System.Collections.BitArray(16);

            pointProperties.Set(0, Convert.ToBoolean(point.InputDevice)); //0x0001
            pointProperties.Set(1, Convert.ToBoolean(point.OutputDevice)); //0x0002
            pointProperties.Set(2, Convert.ToBoolean(point.AnalogDevice)); //0x0004
            pointProperties.Set(3, Convert.ToBoolean(point.InputLatched)); //0x0008
            pointProperties.Set(4, Convert.ToBoolean(point.AllowDelays)); //0x0010
            pointProperties.Set(5, Convert.ToBoolean(point.AllowVariableThreshold)); //0x0020
            pointProperties.Set(6, Convert.ToBoolean(point.InputTrigger & 0x01)); //0x0040
            pointProperties.Set(7, Convert.ToBoolean(point.InputTrigger & 0x02)); //0x0080

            // BitArray.CopyTo puts bit 0 in the lowest bit of the integer, which makes the bit
            // positions above match the commented masks.
            int[] iArray = new int[1];
            pointProperties.CopyTo(iArray, 0);
            ushort properties = Convert.ToUInt16(iArray[0]);
            return properties;
        }

        /// <summary>
        /// Builds one saved top-level item per file node. Each has loop children holding its input
        /// points and the zones first seen on them. Output-only points and hidden inputs are not
        /// imported.
        /// </summary>
        private void AddNodeData(NCFFile ncfFile, AdBackgroundWorker worker, ref int itemsCompleted)
        {
            IndexedItem node;
            IndexedItem loop = null;
            int currentLoop = -1;
            List <int> zoneNumbers = new List<int>();
            ushort index;
            bool hidden;
            PointDetail point;
            ZoneDetail zone;

            foreach (FileNode fileNode in ncfFile.Nodes)
            {
                zoneNumbers.Clear();
                // Point indices restart at 1 for each node. Index 0 is never given, which keeps 0
                // free to mean "not found" in the search answers.
                index = 1;
                currentLoop = -1;
                node = new IndexedItem();
                node.Name = fileNode.NodeName;
                node.Number = fileNode.NodeId;
                node.ProductCode = fileNode.ProductCode;
                node.Protocol = fileNode.Protocol;
                node.Sector = fileNode.Sector;
                node.PanelZone = fileNode.PanelZone;
                node.Parent = null;
                foreach (FilePoint filePoint in fileNode.Points)
                {
                    // Hidden inputs have their InputDevice flag cleared, so the test below skips
                    // them.
                    hidden = Domain.Point.IsHiddenInput(node.Protocol, filePoint);
                    if (hidden)
                    {
                        filePoint.InputDevice = 0;
                    }
                    if (filePoint.InputDevice != 0)
                    {
                            filePoint.NodeId = fileNode.NodeId;

                            // A new loop item is made whenever the loop number changes from the
                            // previous point. A file listing loops 1, 2, 1 gives two separate
                            // loop-1 children.
                            if (filePoint.Loop != currentLoop)
                            {
                                currentLoop = filePoint.Loop;
                                loop = new IndexedItem();
                                loop.Number = Convert.ToByte(filePoint.Loop);
                                node.Children.Add(loop);
                            }
                            point = new PointDetail();
                            point.PointIndex = index;
                            point.NodeId = filePoint.NodeId;
                            point.Loop = filePoint.Loop;
                            point.Zone = filePoint.Zone;
                            point.Address = filePoint.Address;
                            point.SubAddress = filePoint.SubAddress;
                            point.DetectorNumber = filePoint.DetectorNumber;
                            point.LocationText = filePoint.LocationText;
                            point.Measurement = filePoint.Measurement;
                            point.Properties = SetPointProperties(fileNode, filePoint);
                            point.Action = filePoint.Action;
                            point.State = (byte)Domain.Point.PointState.Normal;
                            point.VisibleState = (byte)Domain.Point.VisibleState.Normal;
                            point.InputDevice = Convert.ToBoolean(filePoint.InputDevice);
                            point.OutputDevice = Convert.ToBoolean(filePoint.OutputDevice);
                            point.Enabled = true;
                            point.SectorId = node.Sector;
                            point.EquivalentZoneCondition = ConstructEquivalentZoneCondition(point);
                            index++;
                            loop.Points.Add(point);
                            // The zone list is cleared per node, so a zone is created once per
                            // node, on the loop where it first appears. The same zone number under
                            // two nodes gives two zone rows.
                            if (!zoneNumbers.Contains(point.Zone))
                            {
                                zoneNumbers.Add(point.Zone);
                                zone = new ZoneDetail();
                                zone.Number = point.Zone;
                                zone.NodeId = node.Number;
                                // Fixed starting state, kept until UpdateZoneState recalculates
                                // the zone.
                                zone.State = 0x6000;
                                zone.Name = "";
                                loop.Zones.Add(zone);
                            }
                        }
                    }
                // Product codes and point defaults are filled in over the whole tree before the
                // node is saved.
                UpdateItemProperties(node);
                node.Save();
                itemsCompleted++;
                if (worker != null)
                {
                    worker.ReportProgress((itemsCompleted * 100) / (ncfFile.Nodes.Count + ncfFile.Zones.Count));
                    Thread.Sleep(50);
                }
            }
        }

        /// <summary>
        /// Copies zone names from the file onto zone rows that already exist. A file zone with no
        /// row is skipped but still counted for progress.
        /// </summary>
        private void AddZoneData(NCFFile ncfFile, AdBackgroundWorker worker, ref int itemsCompleted)
        {
            foreach (FileZone fileZone in ncfFile.Zones)
            {
                DevExpress.Data.Filtering.CriteriaOperator criteria;
                criteria = DevExpress.Data.Filtering.CriteriaOperator.Parse("Number = " + fileZone.Number.ToString());
                // FindObject returns one row. When several nodes share a zone number, only the row
                // it returns gets the name.
                ZoneDetail zone = mainSession.FindObject<ZoneDetail>(criteria);

                if (zone != null)
                {
                    zone.Name = fileZone.Name;
                    zone.Save();
                }
                itemsCompleted++;
                if (worker != null)
                {
                    worker.ReportProgress((itemsCompleted * 100) / (ncfFile.Nodes.Count + ncfFile.Zones.Count));
                    Thread.Sleep(50);
                }
            }
        }
    }
}
