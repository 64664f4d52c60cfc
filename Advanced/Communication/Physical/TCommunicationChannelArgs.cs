/*
 * Argument types for the channel events. Each one carries the channel that raised it and, where it
 * applies, the bytes sent or received or the reason for a failure. Properties are set only by the
 * constructors, which store the array they are given without copying it.
 */
using System;

namespace Advanced.Communication.Physical
{
    public class TOnTxCompleteArgs : EventArgs
    {
        public ICommunicationChannelSpecification OwnerChannel { get; private set; }
        /// <summary>
        /// In the serial channel this is the same array the caller passed to Transmit.
        /// </summary>
        public byte[] Data { get; private set; }

        public TOnTxCompleteArgs(ICommunicationChannelSpecification owner_channel, byte[] data)
        {
            OwnerChannel = owner_channel;
            Data = data;
        }
    }

    public class TOnRxReceivedArgs : EventArgs
    {
        public ICommunicationChannelSpecification OwnerChannel { get; private set; }
        /// <summary>
        /// Holds only the bytes of one read. For example, a 256-byte serial buffer that received 5
        /// bytes yields a 5-byte array.
        /// </summary>
        public byte[] Data { get; private set; }

        public TOnRxReceivedArgs(ICommunicationChannelSpecification owner_channel, byte[] data)
        {
            OwnerChannel = owner_channel;
            Data = data;
        }
    }

    public class TOnChannelFailureArgs : EventArgs
    {
        public ICommunicationChannelSpecification OwnerChannel { get; private set; }
        /// <summary>
        /// The channels shown pass Transmit for a failed write and Receive for a failed read.
        /// </summary>
        public TCommunicationChannelFailure Reason { get; private set; }

        public TOnChannelFailureArgs(ICommunicationChannelSpecification owner_channel, TCommunicationChannelFailure reason)
        {
            OwnerChannel = owner_channel;
            Reason = reason;
        }
    }

    public class TOnChannelClosedArgs : EventArgs
    {
        public ICommunicationChannelSpecification OwnerChannel { get; private set; }

        public TOnChannelClosedArgs(ICommunicationChannelSpecification owner_channel)
        {
            OwnerChannel = owner_channel;
        }
    }
}
