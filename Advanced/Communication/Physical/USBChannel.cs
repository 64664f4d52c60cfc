/*
 * Adapts the USB bulk channel to ICommunication. Received arrays are wrapped in a MemoryStream and
 * raised with this adapter as sender, and the Open setter opens or closes the channel.
 */
using System.IO;

namespace Advanced.Communication.Physical
{
    /// <summary>
    /// The USB bulk link to a panel as an ICommunication, carried by the Renrozo USB channel.
    /// </summary>
    public class USBChannel : ICommunication
    {
        private TCommunicationChannelUSBRenrozo channel = new TCommunicationChannelUSBRenrozo();

        public event OnReceiveEventHandler OnReceive;

        public USBChannel()
        {
            channel.OnRxReceived += (sender, e) =>
            {
                if (OnReceive != null)
                {
                    OnReceive(this, new MemoryStream(e.Data));
                }
            };
        }

        public bool Open
        {
            get { return channel.IsOpen; }
            set
            {
                if (value)
                {
                    // The bool returned by OpenConnection is dropped; read Open afterwards to
                    // learn whether the channel opened.
                    channel.OpenConnection();
                }
                else
                {
                    channel.CloseConnection();
                }
            }
        }

        public bool Transmit(MemoryStream buffer)
        {
            channel.Transmit(buffer.ToArray());
            // True only means the channel is still open, since the actual send happens on the
            // transmit thread.
            return channel.IsOpen;
        }

        public void Dispose()
        {
            channel.CloseConnection();
        }
    }
}
