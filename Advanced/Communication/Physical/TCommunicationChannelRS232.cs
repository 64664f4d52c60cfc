/*
 * Wraps a System.IO.Ports.SerialPort as a channel. OpenConnection opens the port and starts a
 * background reader. Transmit writes synchronously and reports completion or failure only through
 * events. CloseConnection closes the port and raises OnChannelClosed. The reader loop ends when a
 * read returns zero or throws.
 */
using System;
using System.IO.Ports;
using System.Threading;

namespace Advanced.Communication.Physical
{
    /// <summary>
    /// A serial port as a channel: 8N1, write timeout 3000 ms, as RS232Channel sets it. What
    /// arrives is read from the port's stream on a thread of its own.
    /// </summary>
    public class TCommunicationChannelRS232 : TCommunicationChannel
    {
        private SerialPort serial_port;

        public TCommunicationChannelRS232(string port)
        {
            serial_port = new SerialPort(port);
            serial_port.Parity = Parity.None;
            serial_port.StopBits = StopBits.One;
            serial_port.WriteTimeout = 3000;
        }

        public override bool IsOpen { get { return serial_port.IsOpen; } }
        public override String Port { get { return serial_port.PortName; } }
        public override Boolean Present { get { return Array.IndexOf(SerialPort.GetPortNames(), Port) >= 0; } }
        public override TCommsChannel ChannelType { get { return TCommsChannel.RS232; } }

        public override bool OpenConnection()
        {
            try
            {
                serial_port.Open();
            }
            catch
            {
                // Any open error, such as a missing or busy port, becomes a false result, and no
                // reader thread is started.
                return false;
            }
            Thread reader = new Thread(Read);
            reader.Name = "RS232 " + Port;
            // Background, so a reader blocked in Read does not keep the process alive.
            reader.IsBackground = true;
            reader.Start();
            return true;
        }

        public override void CloseConnection()
        {
            if (serial_port.IsOpen)
            {
                serial_port.Close();
                // Raised only when the port was open, so closing twice notifies once.
                NotifyChannelClosed(new TOnChannelClosedArgs(this));
            }
        }

        public override void Transmit(byte[] data)
        {
            try
            {
                // Blocks until written. A write that passes the 3000 ms WriteTimeout throws and is
                // reported as a Transmit failure, never to the caller.
                serial_port.Write(data, 0, data.Length);
                NotifyTxComplete(new TOnTxCompleteArgs(this, data));
            }
            catch
            {
                NotifyChannelFailure(new TOnChannelFailureArgs(this, TCommunicationChannelFailure.Transmit));
            }
        }

        private void Read()
        {
            byte[] buffer = new byte[256];
            try
            {
                int count;
                while ((count = serial_port.BaseStream.Read(buffer, 0, buffer.Length)) > 0)
                {
                    // The bytes are copied out because buffer is reused by the next Read.
                    byte[] data = new byte[count];
                    Array.Copy(buffer, data, count);
                    NotifyRxReceived(new TOnRxReceivedArgs(this, data));
                }
            }
            catch
            {
                // After CloseConnection the port is no longer open, so a read ended by a
                // deliberate close is not reported as a Receive failure.
                if (serial_port.IsOpen)
                {
                    NotifyChannelFailure(new TOnChannelFailureArgs(this, TCommunicationChannelFailure.Receive));
                }
            }
        }
    }
}
