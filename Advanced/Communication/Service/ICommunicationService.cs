/*
 * Contract of a session with a panel. Its events report connection, progress, data updates,
 * identity, node changes, each incoming message and completion. Its properties tell whether the
 * session is communicating and why it ended. Its calls connect, disconnect, cancel, resume,
 * upload, download, queue outgoing messages and swap the protocol.
 */
using Advanced.Data;
using Advanced.Communication.Protocol;

namespace Advanced.Communication.Service
{
    public delegate void CommunicationCompleteEventHandler();

    public interface ICommunicationService
    {
        event DownloadProgressEventHandler OnDownloadProgressChanged;
        event CommunicationCompleteEventHandler OnCommunicationComplete;
        event DataUpdateBeginEventHandler OnDataUpdateBegin;
        event DataUpdateEndEventHandler OnDataUpdateEnd;
        event IdentityReceivedEventHandler OnIdentityReceived;
        event ProcessMessageEventHandler OnProcessMessage;
        event ConnectionEventHandler OnConnection;
        event NodeChangedEventHandler OnNodeChanged;

        bool IsCommunicating { get; }
        /// <summary>
        /// Implementations may report true simply because no cancelation reason has been recorded.
        /// </summary>
        bool CommunicationCompletedOk { get; }
        CancelationReason CancelationReason { get; } 

        void Cancel();
        void Connect();
        void Disconnect();
        void Dispose();
        bool Upload();
        bool Download();
        void Resume();
        void AddOutMessage(object message);
        void ChangeProtocol(IProtocol protocol);
    }

}
