using System;
using System.Linq;
using System.IO;

namespace Advanced.Message.PC
{
    /// <summary>
    /// Defines an Advanced PC Message.
    /// </summary>
    public class AdvancedPcMessage : IAdvancedMessage
    {
        /// <summary>
        /// The reply of a panel that has no capability report: it refuses the request as a failed packet.
        /// </summary>
        public const byte PC_DEFAULT_CAPABILITY = (byte)PacketType.FAILED;

        /// <summary>
        /// Gets or sets Id.
        /// </summary>
        private byte id;
        /// <summary>
        /// Gets or sets To Adress Low.
        /// </summary>
        private byte to_address_low;
        /// <summary>
        /// Gets or sets To Adress High.
        /// </summary>
        private byte to_address_high;
        /// <summary>
        /// Gets or sets SubCommand.
        /// </summary>
        private byte sub_command;

        /// <summary>
        /// Gets or sets a value indicating whether ExpectResponse.
        /// </summary>
        private bool expectResponse;
        /// <summary>
        /// Gets or sets a value indicating whether  Timeout.
        /// </summary>
        private int timeout;

        /// <summary>
        /// Gets or sets the Id.
        /// </summary>
        public byte Id
        {
            get { return this.id; }
            set { this.id = value; }
        }

        /// <summary>
        /// Gets a value indicating whether ExpectResponse.
        /// </summary>
        public bool ExpectResponse
        {
            get { return this.expectResponse; }
            set { this.expectResponse = value; }
        }

        /// <summary>
        /// Gets a value indicating whether  Timeout.
        /// </summary>
        public int Timeout
        {
            get { return this.timeout; }
            set { this.timeout = value; }
        }
        /// <summary>
        /// Defines the Message Structure
        /// </summary>
        private enum  MessageIndex {
            ID = 0,
            TO_ADDRESS_LOW = 1,
            TO_ADDRESS_HIGH = 2,
            SUB_COMMAND = 3,
            DATA = 4
        }
        /// <summary>
        /// Gets or sets the To message address.
        /// </summary>
        public ushort ToAddress
        {
            get { return GetToAddress(); }
            set { SetToAddress(value); }
        }

        /// <summary>
        /// Gest or set the subcommand byte
        /// </summary>
        public byte SubCommand
        {
            get { return this.sub_command; }
            set { this.sub_command = value; }

        }

        /// <summary>
        /// Gets or sets the Data.
        /// </summary>
        public MemoryStream Data
        {
            get { return this.data; }
            set { this.data = value; }
        }
        /// <summary>
        /// Gets the to message address.
        /// </summary>
        /// <returns>
        /// The <see cref="ushort"/>.
        /// </returns>
        private ushort GetToAddress()
        {
            return Convert.ToUInt16(this.to_address_low + this.to_address_high * 256);
        }

        /// <summary>
        /// Sets the To Address.
        /// </summary>
        /// <param name="value">
        /// The value.
        /// </param>
        private void SetToAddress(ushort value)
        {
            this.to_address_low = Convert.ToByte(value % 256);
            this.to_address_high = Convert.ToByte(value / 256);
        }

        /// <summary>
        /// The data.
        /// </summary>
        private MemoryStream data = new MemoryStream();

        /// <summary>
        /// Initializes a new instance of the <see cref="AdvancedPcMessage"/> class.
        /// </summary>
        public AdvancedPcMessage()
        {
            this.expectResponse = true;
            this.timeout = 3000;
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="AdvancedPcMessage"/> class.
        /// </summary>
        /// <param name="buffer">
        /// The buffer.
        /// </param>
        public AdvancedPcMessage(MemoryStream buffer)
        {
            this.expectResponse = true;
            this.timeout = 3000;
            var raw = buffer.ToArray();                                 //extract raw bytes and store them in an array
            this.id = raw[Convert.ToUInt16(MessageIndex.ID)];
            this.to_address_low = raw[Convert.ToUInt16(MessageIndex.TO_ADDRESS_LOW)];
            this.to_address_high = raw[Convert.ToUInt16(MessageIndex.TO_ADDRESS_HIGH)];
            this.sub_command = raw[Convert.ToUInt16(MessageIndex.SUB_COMMAND)];
            this.data.Write(raw, Convert.ToUInt16(MessageIndex.DATA), raw.Length - Convert.ToUInt16(MessageIndex.DATA));
        }
        /// <summary>
        /// Conver the message to an array of bytes
        /// </summary>
        /// <returns>
        /// The <see cref="byte[]"/>.
        /// </returns>
        public byte[] ToArray()
        {
            MemoryStream raw = new MemoryStream();
            raw.WriteByte(this.id);
            raw.WriteByte(this.to_address_low);
            raw.WriteByte(this.to_address_high);
            raw.WriteByte(this.sub_command);
            raw.Write(this.data.ToArray(), 0, Convert.ToUInt16(this.data.Length));
            return raw.ToArray();
        }

        /// <summary>
        /// Convert the message class to a memory stream
        /// </summary>
        /// <returns>
        /// The <see cref="MemoryStream"/>.
        /// </returns>
        public MemoryStream ToMemoryStream()
        {
            MemoryStream raw = new MemoryStream();
            raw.WriteByte(this.id);
            raw.WriteByte(this.to_address_low);
            raw.WriteByte(this.to_address_high);
            raw.WriteByte(this.sub_command);
            raw.Write(this.data.ToArray(), 0, Convert.ToUInt16(this.data.Length));
            return  raw;
        }
    }
}
