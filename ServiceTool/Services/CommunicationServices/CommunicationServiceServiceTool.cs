/*
 * Reads one panel's data over a serial channel on a background worker and stores the result in the
 * repository. Download opens the channel, raises OnDataUpdateBegin and starts the worker. The
 * worker runs GetPanelData, a polling state machine that queues requests through a PanelGateway
 * and sleeps while it waits. The gateway callbacks PanelMessageReceived and OnConnectionLost move
 * the shared nextAction and message fields forward. When the worker ends, DownloadWorkerCompleted
 * writes the node and its points, zones, log and history entries, but only if the run was neither
 * cancelled nor failed, and then raises the end events.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Advanced.Message;
using Advanced.Types;
using Advanced.Data;
using Advanced.Communication.Gateway;
using Advanced.Communication.Protocol.Advanced;
using Advanced.Communication.Service;
using Advanced.Communication.Physical;
using System.ComponentModel;
using System.Threading;
using Advanced.Windows;
using Advanced.Debug;
using Advanced.Windows.Registry;
using ServiceTool.Controls;
using ServiceTool.DataAccess;
using ServiceTool.Domain;
using ServiceTool.TransferObjects;
using ServiceTool.DataClasses;
using System.IO;

namespace ServiceTool.Services.CommunicationServices
{
    public class CommunicationServiceServiceTool : ICommunicationService
    {
        /// <summary>
        /// States of the download loop. A GET state queues a request and moves to a WAIT state.
        /// PanelMessageReceived turns a WAIT state into the matching PROCESS state. A PROCESS state
        /// handles the reply and chooses the next state, and FINISHED ends the loop.
        /// </summary>
        private enum DownloadActions
        {
            GET_IDENTITY,
            GET_MESSAGE,
            WAIT_FOR_RESPONSE,
            WAIT_FOR_IDENTITY,
            WAIT_FOR_PANEL_NAME,
            PROCESS_RESPONSE,
            PROCESS_IDENTITY,
            FINISHED
        }

        public event DownloadProgressEventHandler OnDownloadProgressChanged;
        public event CommunicationCompleteEventHandler OnCommunicationComplete;
        public event DataUpdateBeginEventHandler OnDataUpdateBegin;
        public event DataUpdateEndEventHandler OnDataUpdateEnd;
        public event IdentityReceivedEventHandler OnIdentityReceived;
        public event NodeChangedEventHandler OnNodeChanged;
        public event ProcessMessageEventHandler OnProcessMessage;
        public event ConnectionEventHandler OnConnection;

        /// <summary>
        /// A new worker is created on every Download call. Cancel and OnConnectionLost signal
        /// whichever worker is the latest.
        /// </summary>
        private AdBackgroundWorker backgroundWorker;
        /// <summary>
        /// Chosen once in the constructor from the registry port name as an RS232 channel. If it is
        /// null, Download returns false without starting a worker.
        /// </summary>
        private ICommunicationChannelSpecification comms_channel;
        private bool isDownloading;
        private CancelationReason cancelationReason;
        private Repository repository;
        private PanelGateway panelGateway;
        private Node node;
        /// <summary>
        /// Written by the worker loop, by the gateway callbacks and by Resume/ResumeDownload, and
        /// read on every pass of the loop.
        /// </summary>
        private DownloadActions nextAction;
        private bool communicationCompletedOk;
        /// <summary>
        /// Holds the request just queued until PanelMessageReceived replaces it with the reply. The
        /// PROCESS states then read the reply from this field.
        /// </summary>
        private IAdvancedMessage message;
        private Site site;
        private RegistryServices registryServices;
        private string culture;

        public bool IsCommunicating
        {
            get { return isDownloading; }
        }

        public bool CommunicationCompletedOk
        {
            get { return communicationCompletedOk; }
        }

        public CancelationReason CancelationReason
        {
            get { return cancelationReason; }
        }

        public CommunicationServiceServiceTool(Repository repository, Site site, RegistryServices registryServices)
        {
            this.repository = repository;
            this.site = site;
            this.registryServices = registryServices;
            comms_channel = CommunicationRouter.GetChannel((string)registryServices.GetValue(@"ComPort"), TCommsChannel.RS232);
        }

        public void Connect()
        {

        }

        public void Disconnect()
        {

        }

        public bool Upload()
        {
            return false;
        }

        /// <summary>
        /// The reason is set before cancelling so that the completion handler and callers see
        /// USER_CANCELLED. The loop sees CancellationPending on its next pass and stops, and the
        /// worker then reports itself as cancelled.
        /// </summary>
        public void Cancel()
        {
            cancelationReason = CancelationReason.USER_CANCELLED;
            backgroundWorker.CancelAsync();
        }

        /// <summary>
        /// Returns true as soon as the worker has started, not when the download is done. The
        /// outcome arrives later through OnCommunicationComplete, CommunicationCompletedOk and
        /// CancelationReason. It returns false, with IsCommunicating cleared again, when there is
        /// no channel or the connection fails to open.
        /// </summary>
        public bool Download()
        {
            bool success = true;

            backgroundWorker = new AdBackgroundWorker();
            backgroundWorker.Culture = Thread.CurrentThread.CurrentUICulture;
            backgroundWorker.DoWork += new DoWorkEventHandler(Download);
            backgroundWorker.ProgressChanged += new ProgressChangedEventHandler(DownloadProgressChanged);
            backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(DownloadWorkerCompleted);
            backgroundWorker.WorkerReportsProgress = true;
            backgroundWorker.WorkerSupportsCancellation = true;

            culture = Thread.CurrentThread.CurrentUICulture.Name;

            isDownloading = true;
            cancelationReason = CancelationReason.NONE;

            if (comms_channel != null)
            {
                if (comms_channel.OpenConnection())
                {
                    // Raised only after the connection opens and before the worker starts, so
                    // listeners see the begin event before any progress report.
                    if (OnDataUpdateBegin != null)
                        OnDataUpdateBegin(this, new EventArgs());
                    backgroundWorker.RunWorkerAsync();
                }
                else
                {
                    isDownloading = false;
                    success = false;
                }
            }
            else
            {
                isDownloading = false;
                success = false;
            }

            return success;
        }

        /// <summary>
        /// Worker body. It clears the old points and then runs the state machine. Setting e.Cancel
        /// when cancellation is pending makes the completion handler see Cancelled, so none of the
        /// downloaded data is stored.
        /// </summary>
        private void Download(object sender, DoWorkEventArgs e)
        {
            AdBackgroundWorker worker = (AdBackgroundWorker)sender;

            DeleteOldPoints();
            GetPanelData(e.Argument, worker);

            if (worker.CancellationPending)
                e.Cancel = true;
        }

        private void DeleteOldPoints()
        {
            repository.SqlQuery("DELETE OldPoints");
        }

        /// <summary>
        /// Each pass acts on nextAction and then checks for cancellation. Gateway callbacks on the
        /// gateway's side change nextAction between passes. The finally block disconnects the
        /// gateway even if an exception ends the loop, and that exception then reaches
        /// DownloadWorkerCompleted as e.Error.
        /// </summary>
        private void GetPanelData(object obj, BackgroundWorker worker)
        {
            bool more_messages;
            IAdvancedMessage reply;
            Node.MessageStatus message_status;
            AdvancedCommsProtocol protocol = new AdvancedCommsProtocol();

            panelGateway = new PanelGateway(comms_channel, protocol);
            node = new Node();
            nextAction = DownloadActions.GET_IDENTITY;
            more_messages = true;
            // Handlers are attached before the first request is queued, so the identity reply
            // reaches PanelMessageReceived.
            panelGateway.OnMessageReceived += PanelMessageReceived;
            panelGateway.OnConnectionLost += OnConnectionLost;
            node.Reset();
            message_status = Node.MessageStatus.Ok;

            try
            {
            while (nextAction != DownloadActions.FINISHED)
            {
                switch (nextAction)
                {
                    // The state is set to WAIT_FOR_IDENTITY before the request is queued. If the
                    // reply arrived first, the callback would set PROCESS_IDENTITY and this line
                    // would then overwrite it, losing the reply.
                    case DownloadActions.GET_IDENTITY:
                        message = node.GetIdentityRequest();
                        nextAction = DownloadActions.WAIT_FOR_IDENTITY;
                        panelGateway.AddOutMessage(message);
                        break;

                    // The identity reply is acknowledged and then processed. On success, NetworkId
                    // is published and nextAction is not changed here; Resume and ResumeDownload
                    // are the members that move it to GET_MESSAGE. On failure the worker is
                    // cancelled with reason FAILED.
                    case DownloadActions.PROCESS_IDENTITY:
                        reply = node.GetAck(message);
                        reply.ExpectResponse = false;
                        panelGateway.AddOutMessage(reply);
                        message_status = node.ProcessMessage(message);
                        if (message_status == Node.MessageStatus.Ok)
                        {
                            IdentityReceivedEventArgs e = new IdentityReceivedEventArgs();
                            e.NetworkId = node.NetworkId;
                            OnIdentityReceived(this, e);
                        }
                        else
                        {
                            cancelationReason = CancelationReason.FAILED;
                            worker.CancelAsync();
                            nextAction = DownloadActions.FINISHED;
                        }
                        break;

                    // A null request with more_messages still true means nothing is ready yet, so
                    // the loop sleeps 10 ms and asks again. A null request with more_messages
                    // false ends the loop normally, leaving the worker uncancelled so the data
                    // gets stored.
                    case DownloadActions.GET_MESSAGE:
                        message = node.GetNextRequest(ref more_messages);
                        if (message != null)
                        {
                            nextAction = DownloadActions.WAIT_FOR_RESPONSE;
                            panelGateway.AddOutMessage(message);
                        }
                        else
                        {
                            if (!more_messages)
                            {
                                nextAction = DownloadActions.FINISHED;
                            }
                            else
                            {
                                Thread.Sleep(10);
                            }
                        }
                        break;

                    // Only messages for which IsBmsMessage is true are acknowledged. On Ok, the
                    // node's progress value is reported and the next request is fetched.
                    // MessageNotRecognised sets FAILED and Incompatible sets INCOMPATIBLE. Any
                    // other non-Ok status keeps the reason already set, for example NONE, and
                    // still cancels the worker.
                    case DownloadActions.PROCESS_RESPONSE:
                        if (node.IsBmsMessage(message))
                        {
                            reply = node.GetAck(message);
                            reply.ExpectResponse = false;
                            panelGateway.AddOutMessage(reply);
                        }

                        message_status = node.ProcessMessage(message);
                        if (message_status == Node.MessageStatus.Ok)
                        {
                            worker.ReportProgress(node.GetProgress());
                            nextAction = DownloadActions.GET_MESSAGE;
                        }
                        else
                        {
                            if (message_status == Node.MessageStatus.MessageNotRecognised)
                            {
                                cancelationReason = CancelationReason.FAILED;
                            }
                            else if (message_status == Node.MessageStatus.Incompatible)
                            {
                                cancelationReason = CancelationReason.INCOMPATIBLE;
                            }
                            worker.CancelAsync();
                            nextAction = DownloadActions.FINISHED;
                        }
                        break;

                    // These states poll every 50 ms until a callback or Resume changes nextAction.
                    // The loop has no timeout of its own, so it leaves a wait only on a reply, a
                    // lost connection or cancellation.
                    case DownloadActions.WAIT_FOR_RESPONSE:
                    case DownloadActions.WAIT_FOR_IDENTITY:
                    case DownloadActions.WAIT_FOR_PANEL_NAME:
                        Thread.Sleep(50);
                        break;

                    default:
                        nextAction = DownloadActions.FINISHED;
                        break;
                }

                // Checked after every state, so a cancel from Cancel or OnConnectionLost ends the
                // loop within one pass.
                if (nextAction != DownloadActions.FINISHED && worker.CancellationPending)
                    nextAction = DownloadActions.FINISHED;
            }

            }
            finally
            {
                panelGateway.Disconnect();
            }
        }

        /// <summary>
        /// Has the same effect as Resume: the loop fetches the next request on its next pass.
        /// </summary>
        public void ResumeDownload()
        {
            nextAction = DownloadActions.GET_MESSAGE;
        }

        #region Events

        /// <summary>
        /// Runs once the worker ends. The node is inserted first so that its new NodeId can be
        /// stamped on every child row before those rows are bulk inserted. The one list is reused
        /// and cleared between inserts, so each BulkInsert receives a single type.
        /// </summary>
        private void DownloadWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            IList<object> p2pp_points = new List<object>();
            DateTimeServices date_time_services = new DateTimeServices();

            // A run that was cancelled, or that ended on an exception, skips storing entirely.
            communicationCompletedOk = !e.Cancelled && e.Error == null;
            isDownloading = false;
            AdvancedDebug.Start();

            if (communicationCompletedOk)
            {
                node.SiteId = site.SiteId;
                node.Timestamp = System.DateTime.Now.ToString();
                node.NodeId = repository.Insert(node, typeof(Node));

                site.Empty = false;

                foreach (Point point in node.Points)
                {
                    AdvancedDebug.Add(string.Format("Node {0} Loop {1} Address {2}.{3} Measurement {4}", node.NodeId, point.Loop, point.Address, point.SubAddress, point.Measurement));
                    // The point's Measurement is converted to an int and used as an index into
                    // Data.Measurements. BaseMeasurement is copied only when that entry is not
                    // null.
                    MeasurementTypeTO measurement_to = (MeasurementTypeTO)Data.Measurements[Convert.ToInt32(point.Measurement)];
                    point.NodeId = node.NodeId;
                    if (measurement_to != null)
                        point.BaseMeasurement = measurement_to.Base;
                    p2pp_points.Add(point);
                }

                repository.BulkInsert(p2pp_points, typeof(Point));
                p2pp_points.Clear();

                foreach (Zone zone in node.Zones)
                {
                    AdvancedDebug.Add(string.Format("Zone {0} {1} {2}", zone.Number, zone.Text, zone.NetworkId));
                    zone.SiteId = site.SiteId;
                    zone.NodeId = node.NodeId;
                    zone.NetworkId = node.NetworkId;
                    p2pp_points.Add(zone);
                }

                repository.BulkInsert(p2pp_points, typeof(Zone));
                p2pp_points.Clear();

                foreach (LogEntry logentry in node.LogEntries)
                {
                    // If converting one log entry's date throws, that entry is left out of the
                    // insert and the remaining entries are still added.
                    try
                    {
                        logentry.NodeId = node.NodeId;
                        logentry.Date = date_time_services.GetAdvancedDate(logentry.AdvancedDateTime);
                        logentry.Time = date_time_services.GetAdvancedDateTime(logentry.AdvancedDateTime);
                        p2pp_points.Add(logentry);
                    }
                    catch
                    {
                        Console.WriteLine("Stuffed");
                    }
                }

                repository.BulkInsert(p2pp_points, typeof(LogEntry));
                p2pp_points.Clear();

                // Each entry takes the node's NetworkId. Its six raw panel time stamps are
                // converted to date-times before the bulk insert.
                foreach (HistoryEntry history_entry in node.HistoryEntries)
                {
                    history_entry.NodeId = node.NodeId;
                    history_entry.Node = node.NetworkId;
                    AdvancedDebug.Add(string.Format("History {0} {1} {2} {3} {4}",
                            history_entry.CreatedAdvancedTimeDate,
                            history_entry.LastInputActivatedAdvancedTimeDate,
                            history_entry.LastOutputActivatedAdvancedTimeDate,
                            history_entry.LastTestedAdvancedTimeDate,
                            history_entry.LastDisabledAdvancedTimeDate,
                            history_entry.LastEnabledAdvancedTimeDate));
                    history_entry.Created = date_time_services.GetAdvancedDateTime(history_entry.CreatedAdvancedTimeDate);
                    history_entry.LastInputActivated = date_time_services.GetAdvancedDateTime(history_entry.LastInputActivatedAdvancedTimeDate);
                    history_entry.LastOutputActivated = date_time_services.GetAdvancedDateTime(history_entry.LastOutputActivatedAdvancedTimeDate);
                    history_entry.LastTest = date_time_services.GetAdvancedDateTime(history_entry.LastTestedAdvancedTimeDate);
                    history_entry.LastDisable = date_time_services.GetAdvancedDateTime(history_entry.LastDisabledAdvancedTimeDate);
                    history_entry.LastEnable = date_time_services.GetAdvancedDateTime(history_entry.LastEnabledAdvancedTimeDate);
                    p2pp_points.Add(history_entry);
                }
                repository.BulkInsert(p2pp_points, typeof(HistoryEntry));

                // The site is marked dirty and saved only after all child rows have been written.
                site.Dirty = true;
                repository.Update(site, typeof(Site));

                // Builds a NodeTO holding the node's ids, name and a PointTO copy of each point,
                // and writes it to the debug trace. The event itself is raised with plain
                // EventArgs.
                if (OnNodeChanged != null)
                {
                    NodeTO node_to = new NodeTO();
                    node_to.NodeId = node.NodeId;
                    node_to.NetworkId = node.NetworkId;
                    node_to.Name = node.Name;
                    AdvancedDebug.Add(string.Format("Node Changed {0} {1} {2}", node_to.NodeId, node_to.NetworkId, node_to.Name));

                    foreach (Point point in node.Points)
                    {
                        PointTO point_to = new PointTO();
                        TOHelper.UpdateTOFromDomain(point, point_to);
                        node_to.Points.Add(point_to);
                    }

                    List<NodeTO> nodes = new List<NodeTO>();
                    nodes.Add(node_to);
                    OnNodeChanged.Invoke(this, new EventArgs());
                }
            }

            // Both end events fire whether or not the download succeeded, so listeners must read
            // CommunicationCompletedOk and CancelationReason to learn the outcome.
            if (OnDataUpdateEnd != null)
            {
                AdvancedDebug.Add("DataUpdateEnd");
                OnDataUpdateEnd(this, new EventArgs());
            }

            if (OnCommunicationComplete != null)
            {
                AdvancedDebug.Add("OnCommunicationComplete");
                OnCommunicationComplete();
            }

            AdvancedDebug.Stop();
        }

        /// <summary>
        /// Called by the gateway for each received frame. The frame is wrapped and stored in
        /// message. Frames for which IsBmsAck is true never change state. Any other frame advances
        /// the loop only from a matching WAIT state: for example, WAIT_FOR_RESPONSE becomes
        /// PROCESS_RESPONSE, and the loop reads this.message on its next pass.
        /// </summary>
        private void PanelMessageReceived(object sender, MemoryStream message)
        {
            this.message = new AdvancedMessage(message);

            if (!node.IsBmsAck(this.message))
            {
                if (nextAction == DownloadActions.WAIT_FOR_RESPONSE)
                {
                    nextAction = DownloadActions.PROCESS_RESPONSE;
                }
                else if (nextAction == DownloadActions.WAIT_FOR_IDENTITY)
                {
                    nextAction = DownloadActions.PROCESS_IDENTITY;
                }
            }
        }

        /// <summary>
        /// When the node reports that it can continue sending, the loop goes back to GET_MESSAGE
        /// and requests the next message. Otherwise the reason becomes LOST and the worker is
        /// cancelled.
        /// </summary>
        private void OnConnectionLost(object sender)
        {
            if (node.ContinueSendingMessages)
            {
                nextAction = DownloadActions.GET_MESSAGE;
            }
            else
            {
                cancelationReason = CancelationReason.LOST;
                backgroundWorker.CancelAsync();
            }
        }

        /// <summary>
        /// Forwards only the percentage to listeners.
        /// </summary>
        private void DownloadProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (OnDownloadProgressChanged != null)
                OnDownloadProgressChanged(e.ProgressPercentage);
        }

        #endregion

        /// <summary>
        /// Sets the loop to fetch the next request on its next pass, for example to move on after
        /// PROCESS_IDENTITY.
        /// </summary>
        public void Resume()
        {
            nextAction = DownloadActions.GET_MESSAGE;
        }

        /// <summary>
        /// Each listed event is cleared by removing its own invocation list from itself.
        /// OnIdentityReceived, OnNodeChanged, OnProcessMessage and OnConnection keep their
        /// handlers.
        /// </summary>
        public void Dispose()
        {
            if (OnDownloadProgressChanged != null)
                OnDownloadProgressChanged -= OnDownloadProgressChanged;
            if (OnCommunicationComplete != null)
                OnCommunicationComplete -= OnCommunicationComplete;
            if (OnDataUpdateBegin != null)
                OnDataUpdateBegin -= OnDataUpdateBegin;
            if (OnDataUpdateEnd != null)
                OnDataUpdateEnd -= OnDataUpdateEnd;
        }

        public void AddOutMessage(object message)
        {
        }

        public void ChangeProtocol(Advanced.Communication.Protocol.IProtocol protocol)
        {
        }
    }
}
