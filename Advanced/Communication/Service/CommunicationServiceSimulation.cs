/*
 * Runs a session with a panel over comms, using a PanelGateway and the Advanced comms protocol,
 * without uploading or downloading. Connect builds the gateway, opens comms and raises
 * OnConnection. On success it starts a background worker that starts the in-queue thread and polls
 * until disconnected or cancelled, then disconnects and raises OnCommunicationComplete. Received
 * packets go from PanelMessageReceived into messageInQueue under inQueueLock, and ProcessInQueue
 * passes each one to OnProcessMessage. A lost link sets the reason to LOST and cancels the worker.
 * Outgoing messages go straight to the gateway's queue.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Collections;
using System.Threading;
using System.ComponentModel;

using Advanced.Types;
using Advanced.Communication.Physical;
using Advanced.Communication.Gateway;
using Advanced.Communication.Protocol.Advanced;
using Advanced.Communication.Protocol;
using Advanced.Windows.Registry;
using Advanced.Data;

namespace Advanced.Communication.Service
{
    public class CommunicationServiceSimulation : ICommunicationService
    {
        #region Declare events

        public event DownloadProgressEventHandler OnDownloadProgressChanged;
        public event CommunicationCompleteEventHandler OnCommunicationComplete;
        public event DataUpdateBeginEventHandler OnDataUpdateBegin;
        public event DataUpdateEndEventHandler OnDataUpdateEnd;
        public event IdentityReceivedEventHandler OnIdentityReceived;
        public event ProcessMessageEventHandler OnProcessMessage;
        public event ConnectionEventHandler OnConnection;
        public event NodeChangedEventHandler OnNodeChanged;

        #endregion

        #region Declare enum

        private enum SimulationAction
        {
            ConnectSimulation,
            DisconnectSimulation,
            Completed,
            SendNetworkMessages,
            ProcessNetworkMessage,
        }

        #endregion

        #region Declare interface Properties

        public bool IsCommunicating { get { return connected; } }
        /// <summary>
        /// True even before any Connect, since cancelationReason starts as NONE.
        /// </summary>
        public bool CommunicationCompletedOk { get { return cancelationReason == CancelationReason.NONE; } }
        public CancelationReason CancelationReason { get { return cancelationReason; } }

        #endregion

        #region Declare Variables

        private AdBackgroundWorker backgroundWorker;
        private Physical.USBChannel usb;
        private Physical.Communication comms;
        private Physical.RS232Channel rs232;
        private RegistryServices registryServices;
        private PanelGateway panelGateway;

        private Thread messageInThread;
        private Thread messageOutThread;
        /// <summary>
        /// Filled from the gateway's receive path and drained by ProcessInQueue. Both sides take
        /// inQueueLock.
        /// </summary>
        private Queue<MemoryStream> messageInQueue;
        private Queue<object> messageOutQueue;
        private CancelationReason cancelationReason;
        private Object inQueueLock;
        private Object outQueueLock;

        /// <summary>
        /// Both the ProcessInQueue loop and the Simulate loop run only while this is true.
        /// </summary>
        private bool connected;

        #endregion

        #region Constructor

        public CommunicationServiceSimulation()
        {
            comms = new Physical.Communication();

            rs232 = new Physical.RS232Channel();
            comms.Add(rs232, "RS232");
            rs232.Port = "COM3";
            rs232.Baud = 38400;

            usb = new Physical.USBChannel();
            comms.Add(usb, "USB");
            // "USB" is the name the USB channel was added under.
            comms.Id = "USB";

            messageInQueue = new Queue<MemoryStream>();
            messageOutQueue = new Queue<object>();

            inQueueLock = new object();
            outQueueLock = new object();
        }
        #endregion


        #region Interface Methods

        public void Cancel()
        {
        }

        /// <summary>
        /// Each call makes a new gateway, a new protocol and a new in-queue thread. The gateway is
        /// subscribed before comms opens, so it is already listening when data arrives.
        /// </summary>
        public void Connect()
        {
            IProtocol protocol = new AdvancedCommsProtocol();

            panelGateway = new PanelGateway(comms, protocol);
            panelGateway.OnMessageReceived += new OnMessageReceivedHandler(PanelMessageReceived);
            panelGateway.OnConnectionLost += new OnConnectionLostEventHandler(PanelOnConnectionLost);

            messageInQueue.Clear();
            messageOutQueue.Clear();

            // Created here but started by Simulate on the worker thread. A Thread cannot be
            // started twice, so each Connect needs a fresh one.
            messageInThread = new Thread(new ThreadStart(ProcessInQueue));
            messageInThread.Name = "MessageIn";

            cancelationReason = CancelationReason.NONE;

            comms.Open = true;

            // Read back from comms, so a failed open takes the Disconnect branch below.
            connected = comms.Open;

            ConnectionEventArgs eventArgs = new ConnectionEventArgs();
            eventArgs.Success = connected;
            if (OnConnection != null) OnConnection(this, eventArgs);

            if (connected)
            {
                backgroundWorker = new AdBackgroundWorker();
                // The worker thread gets the caller's UI culture.
                backgroundWorker.Culture = Thread.CurrentThread.CurrentUICulture;

                backgroundWorker.DoWork += StartSimulation;

                backgroundWorker.WorkerSupportsCancellation = true;
                backgroundWorker.RunWorkerAsync();
            }
            else
            {
                // On this path OnCommunicationComplete is never raised. OnConnection with Success
                // false is the only report.
                Disconnect();
            }
        }

        /// <summary>
        /// Runs on the gateway's sender thread. CancelAsync only sets a flag, which Simulate
        /// notices within about 50 ms.
        /// </summary>
        private void PanelOnConnectionLost(object sender)
        {
            cancelationReason = CancelationReason.LOST;
            backgroundWorker.CancelAsync();
        }

        /// <summary>
        /// Clearing connected ends both the ProcessInQueue loop and the Simulate loop. comms is closed
        /// here and kept for the next Connect.
        /// </summary>
        public void Disconnect()
        {
            // Unsubscribed first, so no packet can be queued after the clear below.
            panelGateway.OnMessageReceived -= PanelMessageReceived;
            panelGateway.Disconnect();
            // Does nothing here, because the Disconnect just called has already cleared the
            // gateway's running flag.
            panelGateway.Dispose();
            lock (inQueueLock)
            {
                messageInQueue.Clear();
            }
            messageOutQueue.Clear();

            comms.Open = false;

            connected = false;
        }

        public void Dispose()
        {
            Disconnect();
        }

        public bool Upload()
        {
            return false;
        }

        public bool Download()
        {
            return false;
        }

        public void Resume()
        {
        }

        public void AddOutMessage(object message)
        {
            panelGateway.AddOutMessage(message);
        }

        #endregion

        #region interface Events

        #endregion

        // gives the message in queue a thread of its own so it doesn't swamp the COMMS thread or the GUI thread responding to events, or get uncontrollably long 
        private void ProcessInQueue()
        {
            MemoryStream msg = null;

            while (connected)
            {
                if (messageInQueue.Count() > 0)
                {
                    lock (inQueueLock)
                    {
                        msg = messageInQueue.Count() > 0 ? messageInQueue.Dequeue() : null;
                    }

                    if (msg != null && OnProcessMessage != null)
                        OnProcessMessage(this, msg);
                }

                // Sleeps even after handling a message, so at most about 20 messages a second
                // reach OnProcessMessage.
                Thread.Sleep(50);
            }
        }

        /// <summary>
        /// Runs on the worker thread, and e.Argument is null because RunWorkerAsync gets none.
        /// OnCommunicationComplete is raised here after both a normal end and a LOST cancel, so
        /// listeners check CancelationReason.
        /// </summary>
        private void StartSimulation(object sender, DoWorkEventArgs e)
        {
            AdBackgroundWorker worker = (AdBackgroundWorker)sender;

            Simulate(e.Argument, worker);

            Disconnect();

            if (OnCommunicationComplete != null)
                OnCommunicationComplete();
        }

        private void Simulate(object obj, AdBackgroundWorker worker)
        {
            messageInThread.Start();

            // Polls every 50 ms until Disconnect clears connected or PanelOnConnectionLost cancels
            // the worker.
            while (connected && !worker.CancellationPending)
            {
                Thread.Sleep(50);
            }
        }

        /// <summary>
        /// Runs on the gateway's receive thread. It only queues, so OnProcessMessage handlers do
        /// not hold that thread.
        /// </summary>
        private void PanelMessageReceived(object sender, MemoryStream msg)
        {
            lock (inQueueLock)
            {
                messageInQueue.Enqueue(msg);
            }
        }

        /// <summary>
        /// Before Connect there is no gateway, so nothing happens. Connect also replaces any
        /// protocol set earlier with a new AdvancedCommsProtocol.
        /// </summary>
        public void ChangeProtocol(IProtocol protocol)
        {
            if (panelGateway != null) panelGateway.Protocol = protocol;
        }
    }
}
