using System;
using System.Collections.Generic;
using System.IO;
using Advanced.Message;
using Advanced.Message.BMS;
using Advanced.Message.PC;
using Advanced.Progress;
using ServiceTool.DataAccess;

namespace ServiceTool.Domain
{
    [DBTable("Nodes", "dbo")]
    public class Node
    {
        #region Constants and Enums.
        public const int MINIMUM_NETWORK_NODE_ID = 0;
        public const int MAXIMUM_NETWORK_NODE_ID = 250; //!< The maximum network ID supported by panels
        public const byte MAXIMUM_BMS_SEQUENCE_NUMBER = 200;
        private const byte MAX_PACKETS_TO_CONNECT = 5;                          //!< Maximum number of packets to send to panel to connect
        public const byte SERVICETOOL_APPLICATION_ID = 0;
        private ApplicationCapability application_capability;
        private ApplicationCapability panel_capability;

        public enum DownloadStates
        {
            START,                              //!< Start
            GET_CAPABILITY,                     //!< Get the panels capability
            GET_PANEL_NAME,                     //!< Get the panel name
            GET_NODE_OVERVIEW,                  //!< Get the nodes overview parameters
            GET_LOG_DETAILS,                    //!< Get panel log parameters
            GET_PRODUCT_VERSION,                //!< Get the product version
            GET_POINT_DETAILS,                  //!< Get all the point details
            GET_ZONE_TEXT,                      //!< Get zone text
            GET_EVENT_LOG,                      //!< Get the event log
            GET_POINT_HISTORY,                  //!< Get the point history
            GET_POINT_DRIFT,                    //!< Get percentage drift
            GET_WIRELESS_POINT,                 //!< Get wireless point parameters
            FINISHED,                           //!< Node download has finished
        };

        public enum MessageStatus
        {
            Ok,                                 //!< Message processed okay
            MessageNotRecognised,               //!< Message not recognised
            Incompatible,                       //!< Incompatible with nodes download list
            Ignore                              //!< Message ok, but ignore
        };

        #endregion


        #region Fields.

        private int node_id = 0;
        private int site_id;
        private ushort network_id;
        private string panel_name = null;
        private ushort product_code = 0;
        private DownloadStates download_state = DownloadStates.START;
        private bool expanded = false;
        private string product_version = null;
        private string timestamp;
        private ushort log_size = 0;
        private bool got_log_details = false;
        private StateQueue state_queue = null;
        private StateQueue info_queue = null;
        private Advanced.Progress.Progress progress = null;
        private ProgressObject next_point_index;
        private ProgressObject next_log_index;
        private ProgressObject next_history_index;
        private ProgressObject next_drift_index;
        private ProgressObject next_zone_index;
        private byte next_capability_index;
        private ProgressObject next_wireless_index;
        private ProgressObject quantity_of_points;
        private ProgressObject quantity_of_zones;
        private ProgressObject elapsed_log_events;
        private byte number_of_capabilities;
        private PCMessageFailureReason failureReason;
        private byte userLevel;
        /// <summary>
        /// The sequence number of this packet modulo 200.
        /// </summary>
        byte sequence_number;

        private List<Point> points = new List<Point>();
        private List<Zone> zones = new List<Zone>();
        private List<LogEntry> log_entries = new List<LogEntry>();
        private List<HistoryEntry> history_entries = new List<HistoryEntry>();
        private List<DriftEntry> drift_entries = new List<DriftEntry>();

        private enum ProgressCounts
        {
            DEVICES_COUNT,
            ZONE_COUNT,
            LOG_COUNT,
            HISTORIES_COUNT,
        };
        const ushort ARGUS_PRODUCT_CODE = 163;
        private PanelCapability capability;
        private BmsPanelName bms_panel_name;
        private BmsNodeOverview bms_node_overview;
        private BmsProductVersion bms_product_version;
        private BmsPointCv bms_pointcv;
        private BmsZoneText bms_zone_text;
        private BmsEventLogSlots bms_event_log_slots;
        private BmsPointHistory bms_point_history;
        private BmsPercentageDrift bms_percentage_drift;
        private BmsAck bms_ack;
        private BmsWirelessPointParameters bms_wireless_point;

        #endregion

        #region Properties.

        /// <summary>
        /// Database parameters
        /// </summary>
        [DBColumn("NodeId", System.Data.SqlDbType.Int, true, true, false)]
        public int NodeId
        {
            get { return node_id; }
            set { node_id = value; }
        }
        [DBColumn("SiteId", System.Data.SqlDbType.Int, true)]
        public int SiteId
        {
            get { return site_id; }
            set { site_id = value; }
        }
        [DBColumn("NetworkId", System.Data.SqlDbType.Int, true)]
        public ushort NetworkId
        {
            get { return network_id; }
            set { network_id = value; }
        }
        [DBColumn("Name", System.Data.SqlDbType.NText, true)]
        public string Name
        {
            get { return panel_name; }
            set { panel_name = value; }
        }
        [DBColumn("ProductCode", System.Data.SqlDbType.Int, true)]
        public ushort ProductCode
        {
            get { return product_code; }
            set { product_code = value; }
        }
        [DBColumn("ProductVersion", System.Data.SqlDbType.NText, true)]
        public string ProductVersion
        {
            get { return product_version; }
            set { product_version = value; }
        }
        [DBColumn("Expanded", System.Data.SqlDbType.Bit, true)]
        public bool Expanded
        {
            get { return expanded; }
            set { expanded = value; }
        }
        [DBColumn("Timestamp", System.Data.SqlDbType.NText, true)]
        public string Timestamp
        {
            get { return timestamp; }
            set { timestamp = value; }
        }

        #endregion

        public List<Point> Points
        {
            get { return points; }
            set { points = value; }
        }

        public List<Zone> Zones
        {
            get { return zones; }
            set { zones = value; }
        }

        public List<LogEntry> LogEntries
        {
            get { return log_entries; }
            set { log_entries = value; }
        }

        public List<HistoryEntry> HistoryEntries
        {
            get { return history_entries; }
            set { history_entries = value;}
        }

        public List<DriftEntry> DriftEntries
        {
            get { return drift_entries; }
            set { drift_entries = value; }
        }

        public DownloadStates DownloadState
        {
            get { return download_state; }
        }

        public PCMessageFailureReason FailureReason
        {
            get { return failureReason; }
        }

        public byte UserLevel
        {
            get { return userLevel; }
        }

        public Boolean ContinueSendingMessages
        {
            get
            {
                return OkToSendMessagesAfterFail();
            }
        }

        public bool CanSimulate { get; set; }
        public bool IsProcessingCapability { get; set; }

        #region Methods.

        public static int GetMax()
        {
            return (Node.MAXIMUM_NETWORK_NODE_ID);
        }

        public static int GetMin()
        {
            return (Node.MINIMUM_NETWORK_NODE_ID);
        }

        public static object GetInitialValue()
        {
            return (Node.MINIMUM_NETWORK_NODE_ID);
        }

        public Node()
        {
            points.Clear();
            network_id = ushort.MaxValue;//this indicates an empty node
            expanded = false;
            state_queue = new StateQueue();
            info_queue = new StateQueue();
            progress = new Advanced.Progress.Progress();
            next_point_index = new ProgressObject(1);
            next_zone_index = new ProgressObject(0);
            next_log_index = new ProgressObject(1);
            next_history_index = new ProgressObject(1);
            next_drift_index = new ProgressObject(1);
            next_wireless_index = new ProgressObject(1);
            quantity_of_points = new ProgressObject(0);
            quantity_of_zones = new ProgressObject(0);
            elapsed_log_events = new ProgressObject(0);
            IsProcessingCapability = false;

            InitialiseDownloadStates();
            InitialiseApplicationCapabilities();
        }

        public Node(byte code)
        {
            product_code = code;
            network_id = ushort.MaxValue;//this indicates an empty node
            expanded = false;
            points.Clear();
        }

        public Node(byte code, string name)
        {
            this.product_code = code;
            network_id = ushort.MaxValue;//this indicates an empty node
            panel_name = name;
            expanded = false;
            points.Clear();
        }

        /// <summary>
        /// A service tool can have a number of capabilities regarding downloading of data from panels.  This generally
        /// depends on the features implemented by a particular panel version.  The allowed capabilities are
        /// 
        /// 0 - Download the devices in the panel
        /// 1 - Download the panel log
        /// 2 - Download the point in alarm histories
        /// 3 - Download percentage drift trending
        /// </summary>
        private void InitialiseApplicationCapabilities()
        {
            CanSimulate = false;
            const byte VERSION = 1;
            const ushort PRIMARY_MINIMUM_CAPABILITY_LEVEL = 1;
            application_capability = new ApplicationCapability();
            Capability capability = new Capability((byte)CapabilityItems.CapabilityItem.DEVICES, VERSION, PRIMARY_MINIMUM_CAPABILITY_LEVEL, PRIMARY_MINIMUM_CAPABILITY_LEVEL,
                "Devices", ApplyDeviceCapabilityLevel);
            application_capability.Add(capability);
            capability = new Capability((byte)CapabilityItems.CapabilityItem.LOG, VERSION, PRIMARY_MINIMUM_CAPABILITY_LEVEL, PRIMARY_MINIMUM_CAPABILITY_LEVEL,
                "Logs", ApplyLogCapabilityLevel);
            application_capability.Add(capability);
            capability = new Capability((byte)CapabilityItems.CapabilityItem.HISTORY, VERSION, PRIMARY_MINIMUM_CAPABILITY_LEVEL, PRIMARY_MINIMUM_CAPABILITY_LEVEL,
                "Histories", ApplyHistoryCapabilityLevel);
            application_capability.Add(capability);
            capability = new Capability((byte)CapabilityItems.CapabilityItem.DRIFT, VERSION, PRIMARY_MINIMUM_CAPABILITY_LEVEL, PRIMARY_MINIMUM_CAPABILITY_LEVEL,
                "Drift", ApplyDriftCapabilityLevel);
            application_capability.Add(capability);
            capability = new Capability((byte)CapabilityItems.CapabilityItem.SIMULATION, VERSION, PRIMARY_MINIMUM_CAPABILITY_LEVEL, PRIMARY_MINIMUM_CAPABILITY_LEVEL,
                "Simulation", ApplySimulationCapabilityLevel);
            application_capability.Add(capability);
            capability = new Capability((byte)CapabilityItems.CapabilityItem.WIRELESS, VERSION, PRIMARY_MINIMUM_CAPABILITY_LEVEL, PRIMARY_MINIMUM_CAPABILITY_LEVEL,
                "Wireless", ApplyWirelessCapabilityLevel);
            application_capability.Add(capability);
        }

        /// <summary>
        /// The state queue defines the download protocol. 
        /// 
        /// START, establishes a connection with a node.
        /// 
        /// GET_CAPABILITY, works out the level of comms/interaction the service tool is allowed to have with the panel.  These
        /// depend on the features implemented by particular panel version.  The capability gives access to features such as:
        /// 
        ///     1. Downloading the devices in the panel.
        ///     2. Downloading the panel log.
        ///     3. Downloading the point in alarm histories
        ///     4. Downloading percentage drift trending.
        ///     
        ///     Once the panels capability has been compared to the application capability, the appropriate entries are added to the
        ///     state queue.
        /// </summary>
        private void InitialiseDownloadStates()
        {
            state_queue.Add((int)DownloadStates.START, null, null);
            state_queue.Add((int)DownloadStates.GET_CAPABILITY, null, CapabilityFinished);
        }

        private void InitialiseEventLog()
        {
            log_entries.Clear();
        }

        /// <summary>
        /// Add a <see cref="Point"/>
        /// </summary>
        /// <param name="point">The <see cref="Point"/> belongs to this node.</param>
        public void Add(Point point)
        {
            points.Add(point);
        }

        /// <summary>
        /// Have all points been downloaded.
        /// </summary>
        public Boolean PointsFinished()
        {
            return (next_point_index > quantity_of_points);
        }

        /// <summary>
        /// Have all the zone descriptions been downloaded.
        /// </summary>
        public Boolean ZoneTextFinished()
        {
            return (next_zone_index.Value >= zones.Count);
        }

        /// <summary>
        /// Have we got the event log.
        /// </summary>
        public Boolean LogFinished()
        {
            return (next_log_index > elapsed_log_events);
        }

        /// <summary>
        /// Have we got the histories
        /// </summary>
        public Boolean HistoryFinished()
        {
            return (next_history_index > quantity_of_points);
        }

        /// <summary>
        /// Have we got the percent drifts.
        /// </summary>
        public Boolean DriftFinished()
        {
            return (next_drift_index > quantity_of_points);
        }

        /// <summary>
        /// Is the capability finished.
        /// </summary>
        public bool CapabilityFinished()
        {
            return (next_capability_index >= number_of_capabilities);
        }

        public Boolean WirelessPointsFinished()
        {
            return (next_wireless_index > quantity_of_points);
        }

        /// <summary>
        /// Remove a <see cref="Point"/>
        /// </summary>
        /// <param name="point">The <see cref="Point"/> belongs to this node.</param>
        public void Remove(Point point)
        {
            points.Remove(point);
        }

        /// <summary>
        /// Reset the node and start downloading from the beginning.
        /// </summary>
        public void Reset()
        {
            state_queue = new StateQueue();
            info_queue = new StateQueue();
            progress = new Advanced.Progress.Progress();
            InitialiseDownloadStates();
            next_point_index.Value = next_log_index.Value = next_history_index.Value = next_drift_index.Value = next_wireless_index.Value = 1;
            next_zone_index.Value = 0;
            download_state = (DownloadStates)state_queue.First();
            next_capability_index = 0;
            got_log_details = false;
            panel_capability = null;
            sequence_number = 1;
        }

        public int GetProgress()
        {
            return(progress.Value);
        }

        /// <summary>
        /// Get a message to send to the node to request its identity.
        /// </summary>
        /// <returns>The request.</returns>
        public IAdvancedMessage GetIdentityRequest()
        {
            AdvancedBmsMessage request = new AdvancedBmsMessage();

            bms_node_overview = new BmsNodeOverview();
            bms_node_overview.PrepareToSend(ref request);
            return (request);
        }

        /// <summary>
        /// Get a message to send to the node to request its panel name.
        /// </summary>
        /// <returns></returns>
        public IAdvancedMessage GetPanelNameRequest()
        {
            AdvancedBmsMessage request = new AdvancedBmsMessage();

            bms_panel_name = new BmsPanelName();
            bms_panel_name.NetworkId = network_id;
            bms_panel_name.PrepareToSend(ref request);
            return (request);
        }

        /// <summary>
        /// Get the next request.
        /// </summary>
        /// <returns>The next request.</returns>
        public IAdvancedMessage GetNextRequest(ref bool there_is_more)
        {
            bool there_is_a_request = true;

            /* We assume that there is a message to send until
             * the state machine and associated code shows
             * otherwise. */
            there_is_more = true;

            Zone zone;
            /* Its a BMS message. */
            AdvancedBmsMessage request = new AdvancedBmsMessage();
            AdvancedPcMessage capability_request = null;

            /* Now update the sequence number before we send it to the panel */
            sequence_number ++;
            if (sequence_number > MAXIMUM_BMS_SEQUENCE_NUMBER)
            {
                sequence_number = 0;
            }
            request.SequenceNumber = sequence_number;
            
            if (state_queue.CanMoveToNextState)
            {
                download_state = (DownloadStates)state_queue.Next();
            }
            /* Now send the request */
            switch (download_state)
            {
                case DownloadStates.GET_NODE_OVERVIEW:
                    /* Perform this to get the quantity of points and the id */
                    bms_node_overview = new BmsNodeOverview();
                    bms_node_overview.PrepareToSend(ref request);
                    break;
                case DownloadStates.GET_PANEL_NAME:
                    bms_panel_name = new BmsPanelName();
                    bms_panel_name.NetworkId = network_id;
                    bms_panel_name.PrepareToSend(ref request);
                    break;
                case DownloadStates.GET_CAPABILITY:
                    /* Its a PC message */
                    request = null;
                    capability_request = new AdvancedPcMessage();
                    capability = new PanelCapability(0, next_capability_index);
                    capability.PrepareToSend(ref capability_request);
                    break;
                case DownloadStates.GET_LOG_DETAILS:
                    /* Get the event parameters. */
                    bms_event_log_slots = new BmsEventLogSlots((ushort)next_log_index, 5);
                    bms_event_log_slots.PrepareToSend(ref request);
                    break;
                case DownloadStates.GET_PRODUCT_VERSION:
                    bms_product_version = new BmsProductVersion();
                    bms_product_version.PrepareToSend(ref request);
                    break;
                case DownloadStates.GET_POINT_DETAILS:
                    /* send a request for the points */
                    if (next_point_index <= quantity_of_points)
                    {
                        bms_pointcv = new BmsPointCv(network_id, (ushort)next_point_index);
                        bms_pointcv.PrepareToSend(ref request);
                        next_point_index++;
                    }
                    break;
                case DownloadStates.GET_ZONE_TEXT:
                    /* send a request for zone text */
                    if ((ushort)next_zone_index < zones.Count)
                    {
                        zone = zones[(ushort)next_zone_index];
                        bms_zone_text = new BmsZoneText(zone.Number);
                        bms_zone_text.PrepareToSend(ref request);
                        next_zone_index++;
                    }
                    break;
                case DownloadStates.GET_EVENT_LOG:
                    if (next_log_index <= elapsed_log_events)
                    {
                        /* Get the messages from the panel. */
                        bms_event_log_slots = new BmsEventLogSlots((ushort)next_log_index, 5);
                        bms_event_log_slots.PrepareToSend(ref request);
                    }
                    break;
                case DownloadStates.GET_POINT_HISTORY:
                    if (next_history_index <= quantity_of_points)
                    {
                        bms_point_history = new BmsPointHistory((byte)network_id, (ushort)next_history_index);
                        bms_point_history.PrepareToSend(ref request);
                    }
                    break;
                case DownloadStates.GET_POINT_DRIFT:
                    if (next_drift_index <= quantity_of_points)
                    {
                        bms_percentage_drift = new BmsPercentageDrift((byte)network_id, (ushort)next_drift_index);
                        bms_percentage_drift.PrepareToSend(ref request);
                    }
                    break;
                case DownloadStates.GET_WIRELESS_POINT:
                    if (next_wireless_index <= quantity_of_points)
                    {
                        bms_wireless_point = new BmsWirelessPointParameters((byte)network_id, (ushort)next_wireless_index);
                        bms_wireless_point.PrepareToSend(ref request);
                    }
                    break;
                default:
                    there_is_a_request = false;
                    break;
            }
            /* Need to close it off for a Capability Request */
            if (there_is_a_request == false)
            {
                request = null;
                there_is_more = false;
            }
            if (capability_request != null)
            {
                return (capability_request);
            }
            else
            {
                return (request);
            }
        }

        /// <summary>
        /// Get an ack for the message.  We send this back to the node for some messages.
        /// </summary>
        /// <param name="message">The message to acknowledge.</param>
        /// <returns></returns>
        public IAdvancedMessage GetAck(IAdvancedMessage message)
        {
            AdvancedBmsMessage bms_message = new AdvancedBmsMessage(message.ToMemoryStream());
            bms_ack = new BmsAck();
            bms_ack.PacketOk = true;
            bms_ack.SequenceNumber = bms_message.SequenceNumber;
            bms_ack.PrepareToSend(ref bms_message);
            return (bms_message);
        }

        /// <summary>
        /// Is this a Bms Ack message
        /// </summary>
        /// <param name="message">The message to interpret</param>
        public bool IsBmsAck(IAdvancedMessage message)
        {
            bool return_value = false;
            if ((message.Id == AdvancedBmsMessage.BMS_COMMAND) &&
                (new AdvancedBmsMessage(message.ToMemoryStream()).SubCommand == BmsAck.ResponseId))
            {
                return_value = true;
            }
            return (return_value);
        }

        /// <summary>
        /// Use this if capability report is not available from the panel. This allows compatibility with prior versions of panels.
        /// </summary>
        private void CreateDefaultCapability()
        {
            panel_capability = new ApplicationCapability();
            application_capability.Id = 1;
            const byte VERSION = 1;
            const ushort DEFAULT_PRIMARY_MINIMUM_CAPABILITY_LEVEL = 1;
            const ushort DEFAULT_PRIMARY_MAXIMUM_CAPABILITY_LEVEL = 1;

            Capability capability = new Capability((byte)CapabilityItems.CapabilityItem.DEVICES, VERSION, DEFAULT_PRIMARY_MINIMUM_CAPABILITY_LEVEL,
                                                    DEFAULT_PRIMARY_MAXIMUM_CAPABILITY_LEVEL, "Devices", ApplyDeviceCapabilityLevel);
            panel_capability.Add(capability);
        }

        /// <summary>
        /// Does the message belong to the current session with the panel.
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        public Boolean IsBmsMessage(IAdvancedMessage message)
        {
            return message.Id == AdvancedBmsMessage.BMS_COMMAND;
        }

        /// <summary>
        /// Process the message.
        /// </summary>
        /// <param name="message"></param>
        /// <returns>True if the node has recognised the message.</returns>
        public MessageStatus ProcessMessage(IAdvancedMessage message)
        {
            object parameters;
            MessageStatus return_value = MessageStatus.Ok;
            switch (message.Id)
            {
                case AdvancedPcMessage.PC_DEFAULT_CAPABILITY:
                    /* Requested a capability message, but received a default report from the panel
                     * This is typical of panels running the service tool when v4.3 of the panel undertows was installed.
                     */

                    if (download_state != DownloadStates.GET_CAPABILITY && IsProcessingCapability == false)
                    {
                        return_value = MessageStatus.MessageNotRecognised;
                    }
                    else
                    {
                        CreateDefaultCapability();
                        CompareCapabilities();
                    }

                    break;
                case PanelCapability.ResponseId:
                    /* Process the capability.*/
                    return_value = ProcessCapabilityMessage(message);
                    if (return_value == MessageStatus.Ok)
                    {

                        if (panel_capability.Size == 0)
                        {
                            CreateDefaultCapability();
                        }
                        if (panel_capability.Complete)
                        {
                            if (!CompareCapabilities())
                            {
                                return_value = MessageStatus.Incompatible;
                            }
                        }
                    }
                    break;
                case PanelDetails.ResponseId:
                    /* This is a details message and is not very interesting in DownloadState terms
                     * so lets just change it to FINISHED */
                    parameters = new PanelDetails(message.Data);
                    download_state = DownloadStates.FINISHED;
                    break;

                case StartSimulation.ResponseId:
                    parameters = new StartSimulation(message.Data);
                    this.userLevel = ((StartSimulation)parameters).UserLevel;
                    if (((StartSimulation)parameters).OK == false)
                    {
                        return_value = MessageStatus.MessageNotRecognised; //An error occurred; we ignore it
                        failureReason = (PCMessageFailureReason)((StartSimulation)parameters).FailureReason;
                    }
                    else
                    {
                        //The panel has responded with a new ID. This breaks our tracking so it's imperative to fix the reference to the ID
                        network_id = ((StartSimulation)parameters).NetworkId;
                    }
                    break;
                case AdvancedBmsMessage.BMS_COMMAND: /* BMS Message.. */
                    return_value = ProcessBmsMessage(message);
                    break;
                default:
                    break;
            }
            return (return_value);

        }

        /// <summary>
        /// Process the capability message.
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        private MessageStatus ProcessCapabilityMessage(IAdvancedMessage message)
        {
            int return_value = (int) MessageStatus.Ok;
            PanelCapability capability = new PanelCapability(message.Data);
            this.number_of_capabilities = capability.Size;
            if (panel_capability == null)
            {
                panel_capability = new ApplicationCapability(capability);
            }
            else
            {
                panel_capability.Add(capability);
            }
            next_capability_index = (byte)(capability.StartIndex + capability.NumberOfEntries);
            return ((MessageStatus)return_value);
        }

        /// <summary>
        /// Process BMS messages received from the intellisys node.
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        private MessageStatus ProcessBmsMessage(IAdvancedMessage message)
        {
            LogEntry log_entry;
            object parameters;
            AdvancedBmsMessage bms_message = new AdvancedBmsMessage(message.ToMemoryStream());
            Point point;
            HistoryEntry history_entry;
            DriftEntry drift_entry;
            WirelessPointParameters wireless_point;

            MessageStatus return_value = MessageStatus.Ok;
            MemoryStream save_data;
            int i;
            BmsProductVersion product_version_message;
            int count;
            switch (bms_message.SubCommand)
            {
                case BmsAck.ResponseId:
                    parameters = new BmsAck(message.Data);
                    if (((BmsAck)parameters).PacketOk == false)
                    {
                        return_value = MessageStatus.MessageNotRecognised;
                    }
                    else
                    {
                        return_value = MessageStatus.Ignore;
                    }
                    break;
                case BmsPanelName.ResponseId:
                    parameters = new BmsPanelName(message.Data);
                    SetPanelName(((BmsPanelName)parameters).PanelName);
                    break;
                case BmsNodeOverview.ResponseId:
                    parameters = new BmsNodeOverview(message.Data);
                    network_id = ((BmsNodeOverview)parameters).NodeId;
                    quantity_of_points.Value = ((BmsNodeOverview)parameters).QuantityPointsInUse;
                    product_code = ((BmsNodeOverview)parameters).ProductCode;
                    break;
                case BmsProductVersion.ResponseId:
                    parameters = new BmsProductVersion(message.Data);
                    product_version_message = (BmsProductVersion)parameters;
                    product_version = product_version_message.VersionString;
                    break;
                case BmsPointCv.ResponseId:
                    parameters = new BmsPointCv(message.Data);
                    point = new Point((BmsPointCv)parameters);
                    if (!((point.Address == (int)Point.PointAddresses.InternalLoopDrivers) ||
                          (point.Address == (int)Point.PointAddresses.InternalControlPanel) ||
                          (point.Address == (int)Point.PointAddresses.FrontPanelControls) &&
                          (point.Loop == 0)))
                    {
                        AddToZones(point.Zone);
                        points.Add(point);
                    }
                    break;
                case BmsZoneText.ResponseId:
                    parameters = new BmsZoneText(message.Data);
                    FindZone(((BmsZoneText)parameters).Number).Text = ((BmsZoneText)parameters).Text;
                    break;
                case BmsEventLogSlots.ResponseId:
                    parameters = new BmsEventLogSlots(message.Data);

                    /* Process the log details */
                    bms_event_log_slots = (BmsEventLogSlots)parameters;
                    log_size = bms_event_log_slots.LogSize;
                    elapsed_log_events.Value = bms_event_log_slots.ElapsedEvents;

                    if (got_log_details)
                    {
                        /* Work out the next index. */
                        if (elapsed_log_events - bms_event_log_slots.StartSlot > 0)
                        {
                            if ((elapsed_log_events - bms_event_log_slots.StartSlot) / 5 > 0)
                            {
                                next_log_index.Value = bms_event_log_slots.StartSlot + 5;
                            }
                            else
                            {
                                next_log_index.Value = bms_event_log_slots.StartSlot +
                                                       (elapsed_log_events - bms_event_log_slots.StartSlot) % 5;
                            }
                        }
                        else
                        {
                            next_log_index.Value = elapsed_log_events + 1;
                        }
                        /* Ok, it had log details, lets get the log entries. */
                        save_data = new MemoryStream();

                        for (i = 0; i < bms_event_log_slots.Count; i++)
                        {
                            save_data = new MemoryStream();
                            bms_event_log_slots.GetEntry(ref save_data, i);
                            log_entry = null;

                            /* Seems to be an error in Undertow FW receiving the last 2 logs from Big Brother panels. They are 0x00 ...*/
                            try
                            {
                                /*Theoretically, invalid logs should be avoided from reaching this stage (check occurs within bms_event_log_slots.GetEntry()) */
                                log_entry = new LogEntry(save_data);

                                if (log_entries.Find(next_log_entry => next_log_entry.IsEqual(log_entry)) == null)
                                {
                                    log_entries.Add(log_entry);
                                }
                            }
                            catch (Exception e)
                            {
                                System.Console.WriteLine(e.Message);
                            }
                        }
                    }
                    else
                    {
                        got_log_details = true;
                    }
                    break;
                case BmsPointHistory.ResponseId:
                    parameters = new BmsPointHistory(message.Data);
                    /* Process the log details */
                    bms_point_history = (BmsPointHistory)parameters;
                    for (i = 0; i < bms_point_history.Count; i++)
                    {
                        save_data = new MemoryStream();
                        bms_point_history.GetEntry(ref save_data, i);
                        history_entry = new HistoryEntry((ushort)(bms_point_history.PointIndex + i), save_data);
                        /* Ignore 12, 13, and 15 */
                        if (!((history_entry.Address == (int)Point.PointAddresses.InternalLoopDrivers) ||
                              (history_entry.Address == (int)Point.PointAddresses.InternalControlPanel) ||
                              (history_entry.Address == (int)Point.PointAddresses.FrontPanelControls) &&
                              (history_entry.Loop == 0)))
                        {
                            history_entries.Add(history_entry);
                        }
                    }
                    next_history_index.Value = Convert.ToUInt16(bms_point_history.PointIndex + bms_point_history.Count);
                    break;
                case BmsPercentageDrift.ResponseId:
                    parameters = new BmsPercentageDrift(message.Data);
                    /* Process the drift details */
                    bms_percentage_drift = (BmsPercentageDrift)parameters;
                    for (i = 0; i < bms_percentage_drift.Count; i++)
                    {
                        save_data = new MemoryStream();
                        bms_percentage_drift.GetEntry(ref save_data, i);
                        drift_entry = new DriftEntry((ushort)(bms_percentage_drift.PointIndex + i), save_data);
                        //Find the right point to update. Points are not always contiguous by index/address
                        point = points.Find(next_point => next_point.PointIndex == drift_entry.PointIndex);
                        if (point != null)
                            point.PercentageDrift = drift_entry.PercentageDrift;
                    }
                    next_drift_index.Value = Convert.ToUInt16(bms_percentage_drift.PointIndex + bms_percentage_drift.Count);
                    break;
                case BmsWirelessPointParameters.RESPONSE_ID:
                    parameters = new BmsWirelessPointParameters(message.Data);
                    bms_wireless_point = (BmsWirelessPointParameters)parameters;
                    
                    count = bms_wireless_point.Count;
                    for (i = 0; i < count; i++)
                    {
                        save_data = new MemoryStream();
                        if (bms_wireless_point.GetEntry(ref save_data, i))
                        {
                            wireless_point = new WirelessPointParameters(bms_wireless_point.PointIndex + i, save_data);
                            point = points.Find(next_point => next_point.PointIndex == wireless_point.PointIndex);
                            if (point != null)
                            {
                                point.PrimarySignalStrength = wireless_point.PrimarySignalStrength;
                                point.BackupSignalStrength = wireless_point.BackupSignalStrength;
                                point.BatteryLevel = wireless_point.BatteryLevel;
                                point.BatteryEfficiency = wireless_point.BatteryEfficiency;
                            }
                        }
                    }
                    next_wireless_index.Value = Convert.ToUInt16(bms_wireless_point.PointIndex + bms_wireless_point.Count);
                    break;

                default:
                    return_value = MessageStatus.MessageNotRecognised;
                    break;
            }
            return (return_value);
        }

        /// <summary>
        /// Add the zone to the list.
        /// </summary>
        /// <param name="zone_number"></param>
        private void AddToZones(ushort zone_number)
        {
            Zone zone = FindZone(zone_number);
            if (zone == null)
            {
                zone = new Zone();
                zone.Number = zone_number;
                zones.Add(zone);
                quantity_of_zones.Value = zones.Count;
            }
        }

        /// <summary>
        /// Find the zone and set its zone.
        /// </summary>
        /// <param name="zone_number">The zone number.</param>
        private Zone FindZone(ushort zone_number)
        {
            return (zones.Find(next_zone => next_zone.Number == zone_number));
        }

        /// <summary>
        /// Add the panel name.  Need to ignore padding characters which are zeros.
        /// </summary>
        /// <param name="panel_name">The intellisys panel name.</param>
        private void SetPanelName(string panel_name)
        {
            char letter;
            int count = 0;
            this.panel_name = "";
            while (count < panel_name.Length)
            {
                letter = Convert.ToChar(panel_name[count]);
                if (letter == 0)
                {
                    break;
                }
                this.panel_name += (letter).ToString();
                count++;
            }
        }

        /// <summary>
        /// Check to see if it is ok to deal with MaxMessages before the interface confirms that we are connected.
        /// </summary>
        /// <returns>True if its ok.</returns>
        private Boolean OkToSendMessagesAfterFail()
        {
            Boolean return_value = false;
            if (download_state == DownloadStates.GET_CAPABILITY)
            {
                return_value = true;
            }
            return (return_value);
        }

        /// <summary>
        /// Compare the capabilities, and make the appropriate setups to the 
        /// download state queues.
        /// </summary>
        private Boolean CompareCapabilities()
        {
            Boolean ok = true;
            int incapable_count = 0;

            foreach (Capability panel_capability in this.panel_capability.Capabilities)
            {
                int download_capability_level = GetCapabilityLevel(panel_capability);
                if (download_capability_level != 255)
                {
                    ApplyCapability(panel_capability, download_capability_level);
                }
                else
                {
                    incapable_count ++;
                }
            }
            if (incapable_count == this.panel_capability.Capabilities.Count)
            {
                ok = false;
            }

            state_queue.Add((int)DownloadStates.FINISHED, null, null);
            state_queue.InsertAt(2, info_queue);
            return (ok);
        }

        /// <summary>
        /// Get the level of comms capability the application can have with the panel.
        /// </summary>
        /// <param name="panel_capability">This is the capability the panel supports.</param>
        /// <returns></returns>
        private Int32 GetCapabilityLevel(Capability panel_capability)
        {
            Int32 download_level_capability = 0;
            if (application_capability.IsCapable(panel_capability.Id))
            {
                download_level_capability = GetDownloadCapabilityLevelForItem(panel_capability);
            }
            else
            {
                if (Capability.IsUsed(panel_capability))
                {
                    download_level_capability = 255;
                }
            }
            return (download_level_capability);
        }

        /// <summary>
        /// Get the level of download capability to use when we are having a comms interaction with the panel.
        /// </summary>
        /// <param name="panel_capability">The capability report from the panel.</param>
        /// <returns></returns>
        private Int32 GetDownloadCapabilityLevelForItem(Capability panel_capability)
        {
            Capability application_item = application_capability.GetCapability(panel_capability.Id);

            Int32 download_level_capability = 0;

            if (panel_capability.LevelUsed == application_item.MaximumSupportedLevel)
            {
                /* Support the same capability. */
                download_level_capability = application_item.LevelUsed;
            }
            else if (panel_capability.LevelUsed < application_item.MaximumSupportedLevel)
            {
                /* In this case the panel level of capability is lower than the application capbility.  So, then use the panel capability as the baseline
                 * and use the panel capability for communications.
                 */
                download_level_capability = panel_capability.LevelUsed;
            }
            else if (panel_capability.LevelUsed > application_item.MaximumSupportedLevel)
            {
                /* In this case the panel is using a high capability than the application.  So the application can use its own
                 * capability, as long as it supports it.
                 */
                if (application_item.MaximumSupportedLevel >= panel_capability.MinimumSupportedLevel)
                {
                    download_level_capability = application_item.MaximumSupportedLevel;
                }
                else
                {
                    download_level_capability = 255;
                }
            }
            return (download_level_capability);
        }

        /// <summary>
        /// Use the techniques in the BaseItemClass to apply the capability.
        /// </summary>
        /// <param name="capability"></param>
        /// <param name="capability_level"></param>
        private void ApplyCapability(Capability capability, Int32 capability_level)
        {
            application_capability.Capabilities.Find(next_capability => next_capability.Id == capability.Id).Apply(capability_level);
        }

        private void ApplyDeviceCapabilityLevel(Int32 capability_level)
        {
            if (capability_level == (Int32) CapabilityItems.Level.BASIC)
            {
                state_queue.Add((int)DownloadStates.GET_PANEL_NAME, null, null);
                state_queue.Add((int)DownloadStates.GET_PRODUCT_VERSION, null, null);
                state_queue.Add((int)DownloadStates.GET_POINT_DETAILS, null, PointsFinished);
                state_queue.Add((int)DownloadStates.GET_ZONE_TEXT, null, ZoneTextFinished);
                info_queue.Add((int)DownloadStates.GET_NODE_OVERVIEW, null, null);
                progress.ProgressObjects.Add(next_point_index);
                progress.ProgressObjects.Add(next_zone_index);
                progress.ProgressMaximumObjects.Add(quantity_of_points);
                progress.ProgressMaximumObjects.Add(quantity_of_zones);
            }
        }

        void ApplyLogCapabilityLevel(Int32 capability_level)
        {
            switch (capability_level)
            {
                case (int)CapabilityItems.Level.BASIC:
                {
                    state_queue.Add((int)DownloadStates.GET_EVENT_LOG, new InitialiseFunction(InitialiseEventLog), LogFinished);
                    info_queue.Add((int)DownloadStates.GET_LOG_DETAILS, null, null);
                    progress.ProgressObjects.Add(next_log_index);
                    progress.ProgressMaximumObjects.Add(elapsed_log_events);
                    break;
                }
                case (int)CapabilityItems.Level.ENHANCED:
                {
                    state_queue.Add((int)DownloadStates.GET_EVENT_LOG, new InitialiseFunction(InitialiseEventLog), LogFinished);
                    info_queue.Add((int)DownloadStates.GET_LOG_DETAILS, null, null);
                    progress.ProgressObjects.Add(next_log_index);
                    progress.ProgressMaximumObjects.Add(elapsed_log_events);
                    break;
                }
            }
        }

        void ApplyHistoryCapabilityLevel(Int32 capability_level)
        {
            if (capability_level == (Int32)CapabilityItems.Level.BASIC)
            {
                state_queue.Add((int)DownloadStates.GET_POINT_HISTORY, null, HistoryFinished);
                progress.ProgressObjects.Add(next_history_index);
                progress.ProgressMaximumObjects.Add(quantity_of_points);
            }
        }

        void ApplyDriftCapabilityLevel(Int32 capability_level)
        {
            if (capability_level == (Int32)CapabilityItems.Level.BASIC)
            {
                state_queue.Add((int)DownloadStates.GET_POINT_DRIFT, null, DriftFinished);
                progress.ProgressObjects.Add(next_drift_index);
                progress.ProgressMaximumObjects.Add(quantity_of_points);
            }
        }

        void ApplySimulationCapabilityLevel(Int32 capability_level)
        {
            if (capability_level == (Int32)CapabilityItems.Level.BASIC)
            {
                CanSimulate = true;
            }
        }

        void ApplyWirelessCapabilityLevel(Int32 capability_level)
        {
            if (capability_level == (Int32)CapabilityItems.Level.BASIC)
            {
                state_queue.Add((int)DownloadStates.GET_WIRELESS_POINT, null, WirelessPointsFinished);
                progress.ProgressObjects.Add(next_wireless_index);
                progress.ProgressMaximumObjects.Add(quantity_of_points);
            }
        }

        #endregion
    }
}
