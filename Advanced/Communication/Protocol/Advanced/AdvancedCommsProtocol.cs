using System.IO;
using Advanced.Message;

namespace Advanced.Communication.Protocol.Advanced
{
    /// <summary>
    /// Framing byte values. EOQ and BMS_EOM share 0xfd.
    /// </summary>
    public enum Framing
    {
        STUFF = 0xfa,
        SON = 0xfb,
        ENM = 0xfc,
        EOQ = 0xfd,
        BMS_EOM = 0xfd,
        SOM = 0xfe,
        EOA = 0xff
    }

    public enum MessageType
    {
        qa_QUESTION,
        qa_ANSWER,
    }

    /// <summary>
    /// The PC/BMS serial protocol of the download and of the simulation handshake. A packet is
    /// SOM, then the message (id, three header bytes, data) followed by its CCITT CRC, high byte
    /// first, stuffed as AdvancedNetworkProtocol stuffs (a byte at or above STUFF goes as STUFF and
    /// the byte less 250), then EOQ, which is also BMS_EOM. A packet handed on keeps its two CRC
    /// bytes. Whether a message waits for an answer, and for how long, is the message's own
    /// ExpectResponse and Timeout.
    /// </summary>
    public class AdvancedCommsProtocol : AdvancedNetworkProtocol
    {
        public AdvancedCommsProtocol() : base(Framing.SOM)
        {
        }

        public override void CreatePacket(object message, ref MemoryStream framed_buffer)
        {
            CreatePacket(((IAdvancedMessage)message).ToMemoryStream(), ref framed_buffer);
        }

        public override bool ExpectResponse(object packet)
        {
            return ((IAdvancedMessage)packet).ExpectResponse;
        }

        public override int GetPacketTimeout(object packet)
        {
            return ((IAdvancedMessage)packet).Timeout;
        }
    }
}
