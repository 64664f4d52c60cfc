/*
 * Builds and parses a four-byte acknowledgement: message id, a length byte of 4, the sequence
 * number and the ok flag. PrepareToSend writes this layout and Receive reads it back from the same
 * offsets.
 */
using System;
using System.IO;
using System.Linq;

namespace Advanced.Message.BMS
{
    public class BmsAck
    {
        private bool packet_ok;
        private byte sequence_number;

        public const byte MessageId = 0x01;
        public const byte ResponseId = 0x01;

        public bool PacketOk
        {
            get { return (packet_ok); }
            set { packet_ok = value; }
        }
        public byte SequenceNumber
        {
            get { return (sequence_number); }
            set { sequence_number = value; }
        }

        public BmsAck()
        {
        }

        public BmsAck(MemoryStream data)
        {
            this.Receive(data);
        }

        public void PrepareToSend(ref AdvancedBmsMessage message)
        {
            // Truncating and rewinding first leaves the stream holding only this acknowledgement,
            // whatever it carried before.
            message.Data.SetLength(0);
            message.Data.Position = 0;
            message.Data.WriteByte(MessageId);
            message.Data.WriteByte(4);
            message.Data.WriteByte(sequence_number);
            message.Data.WriteByte(Convert.ToByte(packet_ok));
        }

        public void Receive(MemoryStream data)
        {
            // ToArray copies the whole stream regardless of Position. Input shorter than four
            // bytes throws IndexOutOfRangeException, and any nonzero flag byte reads as true.
            byte[] data_bytes = data.ToArray();
            this.sequence_number = data_bytes[2];
            this.packet_ok = Convert.ToBoolean(data_bytes[3]);
        }
    }
}
