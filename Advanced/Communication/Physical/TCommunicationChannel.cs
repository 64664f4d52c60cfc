/*
 * Base for the serial and USB channels. Subclasses supply opening, closing, sending and the port
 * facts, and call the Notify methods to reach subscribers, often from their own reader threads.
 * Each event is raised with the channel itself as sender.
 */
using System;

namespace Advanced.Communication.Physical
{
    /// <summary>
    /// What every channel does alike: its Notify methods raise its events.
    /// </summary>
    public abstract class TCommunicationChannel : ICommunicationChannelSpecification
    {
        public event EventHandler<TOnTxCompleteArgs> OnTxComplete;
        public event EventHandler<TOnRxReceivedArgs> OnRxReceived;
        public event EventHandler<TOnChannelFailureArgs> OnChannelFailure;
        public event EventHandler<TOnChannelClosedArgs> OnChannelClosed;

        public abstract bool OpenConnection();
        public abstract void CloseConnection();
        public abstract void Transmit(byte[] data);
        public abstract bool IsOpen { get; }
        public abstract String Port { get; }
        public abstract Boolean Present { get; }
        public abstract TCommsChannel ChannelType { get; }

        public void NotifyTxComplete(TOnTxCompleteArgs args)
        {
            // The null check lets a channel with no subscribers run without throwing. Handlers run
            // on the thread that calls Notify, which for received data is the subclass's reader
            // thread.
            if (OnTxComplete != null) OnTxComplete(this, args);
        }

        public void NotifyRxReceived(TOnRxReceivedArgs args)
        {
            if (OnRxReceived != null) OnRxReceived(this, args);
        }

        public void NotifyChannelFailure(TOnChannelFailureArgs args)
        {
            if (OnChannelFailure != null) OnChannelFailure(this, args);
        }

        public void NotifyChannelClosed(TOnChannelClosedArgs args)
        {
            if (OnChannelClosed != null) OnChannelClosed(this, args);
        }
    }
}
