/*
 * Builds and parses BMS packets. Each packet is a 0x80 id byte, the to and from addresses and a
 * sequence number, followed by a data body whose first byte is the sub command. The parsing
 * constructor splits a buffer along those offsets, and ToArray and ToMemoryStream write the same
 * layout back, so a parsed packet re-serialises to the same bytes. Sub command reads and writes go
 * directly to byte 0 of the data stream.
 */
using System;
using System.IO;
using System.Linq;

namespace Advanced.Message.BMS
{
    public class AdvancedBmsMessage : IAdvancedMessage
    {

        /// <summary>
        /// Byte offsets of the header fields; DATA is where the body begins.
        /// </summary>
        private enum BmsMessageIndex : int
        {
            ID = 0,
            TO_ADDRESS = 1,
            FROM_ADDRESS = 2,
            SEQUENCE_NUMBER = 3,
            DATA = 4,
        }

        private const byte BMS_PACKET_ID = 0x80;
        public const byte BMS_COMMAND = BMS_PACKET_ID;
        public const byte NO_MORE_MESSAGES = 240;
        private MemoryStream data = new MemoryStream();
        private byte to_address;
        private byte from_address;
        private byte sequence_number;
        private byte sub_command;
        private bool expectResponse;
        private int timeout;

        public byte Id
        {
            get { return (BMS_PACKET_ID); }
        }
        public bool ExpectResponse
        {
            get { return expectResponse; }
            set { expectResponse = value; }
        }
        public int Timeout
        {
            get { return timeout; }
            set { timeout = value; }
        }

        public byte ToAddress
        {
            get { return to_address; }
            set { to_address = value; }
        }
        public byte FromAddress
        {
            get { return from_address; }
            set { from_address = value; }
        }
        public byte SequenceNumber
        {
            get { return sequence_number; }
            set { sequence_number = value; }
        }
        public int SubCommand
        {
            get { return (GetSubCommand()); }
            set { SetSubCommand(value); }
        }
        public MemoryStream Data
        {
            get { return data; }
            set { data = value; }
        }

        public AdvancedBmsMessage()
        {
            this.to_address = 0x00;
            this.from_address = 0x00;
            this.data = new MemoryStream();
            // Both constructors default to expecting a response with a timeout of 3000.
            this.expectResponse = true;
            this.timeout = 3000;
        }

        public AdvancedBmsMessage(MemoryStream buffer)
        {
            this.expectResponse = true;
            this.timeout = 3000;
            // The buffer needs at least five bytes, the header plus the sub command, or indexing
            // throws. An empty buffer throws before the id check.
            byte[] buff = buffer.ToArray();
            if (buff[Convert.ToUInt16(AdvancedBmsMessage.BmsMessageIndex.ID)] == BMS_PACKET_ID)
            {
                this.to_address = buff[Convert.ToUInt16(AdvancedBmsMessage.BmsMessageIndex.TO_ADDRESS)];
                this.from_address = buff[Convert.ToUInt16(AdvancedBmsMessage.BmsMessageIndex.FROM_ADDRESS)];
                this.sequence_number = buff[Convert.ToUInt16(AdvancedBmsMessage.BmsMessageIndex.SEQUENCE_NUMBER)];
                this.data.Write(buff, Convert.ToUInt16(AdvancedBmsMessage.BmsMessageIndex.DATA), buff.Length - Convert.ToUInt16(AdvancedBmsMessage.BmsMessageIndex.DATA));
                // Rewrites byte 0 of data with the value just copied there, leaving the stream
                // contents unchanged while also setting sub_command.
                this.SubCommand = buff[Convert.ToUInt16(AdvancedBmsMessage.BmsMessageIndex.DATA)];
            }
            else
            {
                // Any first byte other than 0x80 is rejected before any field is read.
                throw (new Exception("AdvancedBmsMessage: Buffer does not contains a BMS message"));
            }
        }

        private int GetSubCommand()
        {
            // -1 is returned for an empty body, which keeps "no sub command" apart from sub
            // command 0.
            int command = -1;

            if (this.data.Length > 0)
            {
                // Rewound because writes leave the stream at its end. Reading then leaves it at
                // position 1.
                this.data.Position = 0;
                command = this.data.ReadByte();
            }
            return (command);
        }

        private void SetSubCommand(int value)
        {
            // Overwrites byte 0 when the body has content, or makes it the first byte of an empty
            // body.
            this.data.Position = 0;
            // Convert.ToByte throws OverflowException for values outside 0 to 255, for example
            // 256.
            this.data.WriteByte(Convert.ToByte(value));
            this.sub_command = Convert.ToByte(value);
        }

        public byte[] ToArray()
        {
            // Example: to 0x01, from 0x02, sequence 7 and body {0x10, 0x20} give 80 01 02 07 10
            // 20.
            MemoryStream buffer = new MemoryStream();

            buffer.WriteByte(this.Id);

            buffer.WriteByte(this.to_address);
            buffer.WriteByte(this.from_address);
            buffer.WriteByte(this.sequence_number);

            // data.ToArray copies the whole stream whatever its Position, so earlier sub command
            // reads and writes do not shift the output.
            buffer.Write(data.ToArray(), 0, Convert.ToInt32(this.data.Length));

            return (buffer.ToArray());
        }

        public MemoryStream ToMemoryStream()
        {
            MemoryStream buffer = new MemoryStream();

            buffer.WriteByte(this.Id);

            buffer.WriteByte(this.to_address);
            buffer.WriteByte(this.from_address);
            buffer.WriteByte(this.sequence_number);

            buffer.Write(data.ToArray(), 0, Convert.ToInt32(this.data.Length));

            // Same bytes as ToArray, but the stream is returned positioned at its end and must be
            // rewound before it is read.
            return (buffer);
        }
    }
}
