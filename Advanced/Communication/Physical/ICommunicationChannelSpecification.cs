/*
 * Defines the contract for a physical communication channel: open, close and transmit calls, state
 * properties, and four events for transmit completion, received data, failure and closure. The
 * Notify methods let helper objects, such as a transmit thread, raise those events on the
 * channel's behalf. The enums name the channel kinds and failure reasons.
 */
using System;

namespace Advanced.Communication.Physical
{
    public interface ICommunicationChannelSpecification
    {
        event EventHandler<TOnTxCompleteArgs> OnTxComplete;
        event EventHandler<TOnRxReceivedArgs> OnRxReceived;
        event EventHandler<TOnChannelFailureArgs> OnChannelFailure;
        event EventHandler<TOnChannelClosedArgs> OnChannelClosed;

        bool OpenConnection ();
        void CloseConnection ();
        void Transmit (byte[] data);

        bool IsOpen { get; }
        String Port { get; }
        Boolean Present { get; }
        TCommsChannel ChannelType { get; }

        /// <summary>
        /// Called by helpers such as the transmit thread, which cannot raise the channel's events
        /// directly.
        /// </summary>
        void NotifyTxComplete(TOnTxCompleteArgs args);
        void NotifyRxReceived(TOnRxReceivedArgs args);
        void NotifyChannelFailure(TOnChannelFailureArgs args);
        void NotifyChannelClosed(TOnChannelClosedArgs args);
    }

    public enum TCommsChannel
    {
        Auto,
        USB_Renrozo,
        USB_FTDI,
        RS232
    }
    public enum TCommunicationChannelFailure
    {
        CloseConnection,
        Transmit,
        Receive
    }

    public delegate void TOnTxComplete(ICommunicationChannelSpecification owner_channel, byte[] data);
    public delegate void TOnRxReceived(ICommunicationChannelSpecification owner_channel, byte[] data);
    public delegate void TOnChannelFailure(TCommunicationChannelFailure reason);
    public delegate void TOnChannelClosed();
}
