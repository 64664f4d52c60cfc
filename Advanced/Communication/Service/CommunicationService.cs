/*
 * Puts a facade over an ICommunicationService supplied at construction. Every command and status
 * property passes straight to that service, and the constructor hooks all eight of its events to
 * private handlers that re-raise them on this object's matching events. Callers therefore
 * subscribe here rather than on the inner service, and they receive only events raised after they
 * subscribe. Each handler checks for subscribers before raising, so an event that nobody listens
 * to is dropped silently.
 */
using System;
using Advanced.Communication.Protocol;
using Advanced.Communication.Protocol.Advanced;
using Advanced.Communication.Service;
using Advanced.Message.Network;

namespace Advanced.Communication.Service
{
    public class CommunicationService
    {
        public event DownloadProgressEventHandler OnDownloadProgressChanged;
        public event CommunicationCompleteEventHandler OnCommunicationComplete;
        public event Advanced.Data.DataUpdateBeginEventHandler OnDataUpdateBegin;
        public event Advanced.Data.DataUpdateEndEventHandler OnDataUpdateEnd;
        public event IdentityReceivedEventHandler OnIdentityReceived;
        public event ProcessMessageEventHandler OnProcessMessage;
        public event ConnectionEventHandler OnConnection;
        public event NodeChangedEventHandler OnNodeChanged;

        private ICommunicationService communicationService;

        public bool IsCommunicating
        {
            get
            {
                return this.communicationService.IsCommunicating;
            }
        }

        public bool CommunicationCompletedOk
        {
            get
            {
                return this.communicationService.CommunicationCompletedOk;
            }
        }

        public CancelationReason CancelationReason
        {
            get
            {
                return this.communicationService.CancelationReason;
            }
        }



        /// <summary>
        /// The forwarding is wired before the constructor returns, so nothing the inner service
        /// raises afterwards bypasses this object. Passing null fails with NullReferenceException
        /// at the first subscription.
        /// </summary>
        public CommunicationService(ICommunicationService communicationService)
        {
            this.communicationService = communicationService;
            this.communicationService.OnIdentityReceived += new IdentityReceivedEventHandler(communicationService_OnIdentityReceived);
            this.communicationService.OnDownloadProgressChanged += new DownloadProgressEventHandler(communicationService_OnDownloadProgressChanged);
            this.communicationService.OnCommunicationComplete += new CommunicationCompleteEventHandler(communicationService_OnCommunicationComplete);
            this.communicationService.OnDataUpdateBegin += new Advanced.Data.DataUpdateBeginEventHandler(communicationService_OnDataUpdateBegin);
            this.communicationService.OnDataUpdateEnd += new Advanced.Data.DataUpdateEndEventHandler(communicationService_OnDataUpdateEnd);
            this.communicationService.OnProcessMessage += new ProcessMessageEventHandler(communicationService_OnProcessMessage);
            this.communicationService.OnConnection += new ConnectionEventHandler(communicationService_OnConnection);
            this.communicationService.OnNodeChanged += new NodeChangedEventHandler(communicationService_OnNodeChanged);
        }

        /// <summary>
        /// A new EventArgs is sent instead of e, so any derived event data from the inner service
        /// does not reach subscribers here.
        /// </summary>
        void communicationService_OnNodeChanged(object sender, EventArgs e)
        {
            if (this.OnNodeChanged != null)
            {
                this.OnNodeChanged(this, new EventArgs());
            }
        }

        /// <summary>
        /// The same ConnectionEventArgs instance is passed on; only the sender is replaced by this
        /// object.
        /// </summary>
        void communicationService_OnConnection(object sender, ConnectionEventArgs e)
        {
            if (this.OnConnection != null)
            {
                this.OnConnection(this, e);
            }
        }

        /// <summary>
        /// The MemoryStream is the same instance the inner service raised, not a copy. A subscriber
        /// that reads or changes it moves its Position and contents for any later handler too.
        /// </summary>
        void communicationService_OnProcessMessage(object sender, System.IO.MemoryStream message)
        {
            if (this.OnProcessMessage != null)
            {
                this.OnProcessMessage(this, message);
            }
        }

        void communicationService_OnDataUpdateEnd(object sender, EventArgs e)
        {
            if (this.OnDataUpdateEnd != null)
            {
                this.OnDataUpdateEnd(this, e);
            }
        }

        void communicationService_OnDataUpdateBegin(object sender, EventArgs e)
        {
            if (this.OnDataUpdateBegin != null)
            {
                this.OnDataUpdateBegin(this, e);
            }
        }

        /// <summary>
        /// Completion and progress carry no sender, so they are forwarded with their arguments as
        /// they are.
        /// </summary>
        private void communicationService_OnCommunicationComplete()
        {
            if (this.OnCommunicationComplete != null)
            {
                this.OnCommunicationComplete();
            }
        }

        private void communicationService_OnDownloadProgressChanged(int percent)
        {
            if (this.OnDownloadProgressChanged != null)
            {
                this.OnDownloadProgressChanged(percent);
            }
        }

        /// <summary>
        /// Unlike the other forwarders, this one keeps the inner service's sender, so subscribers
        /// receive that service rather than this object as sender.
        /// </summary>
        private void communicationService_OnIdentityReceived(object sender, IdentityReceivedEventArgs e)
        {
            if (OnIdentityReceived != null)
            {
                OnIdentityReceived(sender, e);
            }
        }

        /// <summary>
        /// Cancel, Connect, Disconnect and the other commands add no checks of their own; their
        /// results and exceptions come straight from the inner service.
        /// </summary>
        public void Cancel()
        {
            communicationService.Cancel();
        }

        public void Connect()
        {
            communicationService.Connect();
        }

        public void Disconnect()
        {
            communicationService.Disconnect();
        }

        /// <summary>
        /// Only the inner service is disposed; the handlers this object attached stay on its
        /// events.
        /// </summary>
        public void Dispose()
        {
            communicationService.Dispose();
        }

        public bool Upload()
        {
            return communicationService.Upload();
        }

        public bool Download()
        {
            return communicationService.Download();
        }

        public void AddOutMessage(object message)
        {
            communicationService.AddOutMessage(message);
        }

        public void Resume()
        {
            communicationService.Resume();
        }

        /// <summary>
        /// The new protocol, such as an AdvancedNetworkProtocol, is handed to the inner service
        /// unchanged, and that service decides how it is swapped in.
        /// </summary>
        public void ChangeProtocol(IProtocol protocol)
        {
            communicationService.ChangeProtocol(protocol);
        }
    }
}
