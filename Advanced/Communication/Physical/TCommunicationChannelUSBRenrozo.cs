/*
 * Drives the first listed USB bulk device as a channel. The volatile open flag is shared by the
 * caller, the transmit thread and a background reader. The reader polls with timed reads until
 * open turns false, then closes the device itself. As a result, CloseConnection only clears the
 * flag, stops the transmit thread and notifies.
 */
using System;
using System.Threading;
using Renrozo;

namespace Advanced.Communication.Physical
{
    /// <summary>
    /// The first USB bulk device present as a channel: writes go through the transmit thread,
    /// and what arrives is read on a thread of its own.
    /// </summary>
    public class TCommunicationChannelUSBRenrozo : TCommunicationChannel
    {
        /// <summary>
        /// Timeout for each ReadTimed call, so the reader returns regularly to test open instead of
        /// blocking.
        /// </summary>
        private const int READ_TIMEOUT = 100;

        private UsbBulkDevice usb_device;
        private TCommunicationChannelUSBRenrozoTxThread tx_thread;
        /// <summary>
        /// volatile so the reader thread sees CloseConnection's change without locking.
        /// </summary>
        private volatile bool open;

        public override bool IsOpen { get { return open; } }
        public override String Port { get { return usb_device == null ? "" : usb_device.ToString(); } }
        public override Boolean Present { get { return UsbBulkDevice.GetAvailableDeviceList().Count > 0; } }
        public override TCommsChannel ChannelType { get { return TCommsChannel.USB_Renrozo; } }

        public override bool OpenConnection()
        {
            try
            {
                // Indexing [0] throws when no device is listed. That error, or any open error,
                // becomes a false result.
                usb_device = new UsbBulkDevice(UsbBulkDevice.GetAvailableDeviceList()[0]);
            }
            catch
            {
                return false;
            }
            // Set before either thread starts, because the reader loop and Transmit both test it.
            open = true;
            tx_thread = new TCommunicationChannelUSBRenrozoTxThread(this, usb_device);
            tx_thread.Start();
            Thread reader = new Thread(Read);
            reader.Name = "USB";
            reader.IsBackground = true;
            reader.Start();
            return true;
        }

        public override void CloseConnection()
        {
            if (open)
            {
                open = false;
                tx_thread.Terminate();
                NotifyChannelClosed(new TOnChannelClosedArgs(this));
            }
        }

        public override void Transmit(byte[] data)
        {
            if (open)
            {
                // When the channel is closed, data is dropped with no event; otherwise it is
                // handed to the transmit thread.
                tx_thread.Transmit(data);
            }
        }

        private void Read()
        {
            // Sized to the device's largest read transfer, so one ReadTimed call fits in the
            // buffer.
            byte[] buffer = new byte[usb_device.ReadMaxTransferSize];
            try
            {
                while (open)
                {
                    int count = usb_device.ReadTimed(buffer, READ_TIMEOUT);
                    // Counts of zero or less raise no event, and the loop goes back to test open.
                    if (count > 0)
                    {
                        byte[] data = new byte[count];
                        Array.Copy(buffer, data, count);
                        NotifyRxReceived(new TOnRxReceivedArgs(this, data));
                    }
                }
            }
            catch
            {
                // A read error marks the channel closed and reports a Receive failure.
                // OnChannelClosed is raised only by CloseConnection.
                open = false;
                NotifyChannelFailure(new TOnChannelFailureArgs(this, TCommunicationChannelFailure.Receive));
            }
            // Reached on both a normal exit and a failure, so the device is closed whichever way
            // the loop ends.
            usb_device.Close();
        }
    }
}
