using System;
using System.IO;

using Advanced.Message.BMS;
using Advanced.Message.Network;

namespace Advanced.Message
{
    /// <summary>
    /// Defines an Advanced Message. This is the raw Message without any of the Adder or Checksum implemented
    /// </summary>
    public class AdvancedMessage : IAdvancedMessage
    {
        #region Private Fields

        /// <summary>
        /// Gets or sets the Message Id.
        /// </summary>
        private byte id;

        /// <summary>
        /// Gets or sets the Header.
        /// </summary>
        private MemoryStream header;

        /// <summary>
        /// Gets or sets the data.
        /// </summary>
        private MemoryStream data;
        /// <summary>
        /// Gets or sets a value indicating whether ExpectResponse.
        /// </summary>
        private bool expectResponse;
        /// <summary>
        /// Gets or sets a value indicating whether  Timeout.
        /// </summary>
        private int timeout;

        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the Message Id.
        /// </summary>
        public byte Id
        {
            get { return id; }
            set { id = value; }
        }
        /// <summary>
        /// Gets the Header.
        /// </summary>
        public MemoryStream Header
        {
            get { return header; }
        }
        /// <summary>
        /// Gets the data.
        /// </summary>
        public MemoryStream Data
        {
            get { return data; }
        }

        /// <summary>
        /// Gets a value indicating whether a response is expected
        /// </summary>
        public bool ExpectResponse
        {
            get { return expectResponse; }
            set { expectResponse = value; }
        }

        /// <summary>
        /// Gets or sets Timeout.
        /// </summary>
        public int Timeout
        {
            get { return timeout; }
            set { timeout = value; }
        }

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="AdvancedMessage"/> class.
        /// </summary>
        public AdvancedMessage()
        {
            header = new MemoryStream();
            data = new MemoryStream();
            expectResponse = true;
            timeout = 3000;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AdvancedMessage"/> class.
        /// </summary>
        /// <param name="buffer">
        /// The buffer.
        /// </param>
        public AdvancedMessage(MemoryStream buffer)
        {
            var raw = buffer.ToArray();
            this.header = new MemoryStream();
            this.data = new MemoryStream();
            expectResponse = true;
            timeout = 3000;
            this.id = raw[0];
            this.header.WriteByte(raw[1]);
            this.header.WriteByte(raw[2]);
            this.header.WriteByte(raw[3]);
            this.data.Write(raw, 4, raw.Length - 6);
        }

        /// <summary>
        /// The to bms settings.
        /// </summary>
        /// <param name="message">
        /// The message.
        /// </param>
        /// <returns>
        /// The <see cref="AdvancedBmsMessage"/>.
        /// </returns>
        public static explicit operator AdvancedBmsMessage(AdvancedMessage message)
        {
            return new AdvancedBmsMessage(message.ToMemoryStream());
        }

        /// <summary>
        /// Convert the message to a byte array.
        /// </summary>
        /// <returns>
        /// The <see cref="byte[]"/>.
        /// </returns>
        public byte[] ToArray()
        {
            var raw = new MemoryStream();
            var header = this.header.ToArray();
            raw.WriteByte(this.id);
            raw.WriteByte(header[0]);
            raw.WriteByte(header[1]);
            raw.WriteByte(header[2]);
            raw.Write(this.data.ToArray(), 0, Convert.ToUInt16(this.data.Length));
            return raw.ToArray();
        }

        /// <summary>
        /// Convert the message in to a memory stream
        /// </summary>
        /// <returns>
        /// The <see cref="MemoryStream"/>.
        /// </returns>
        public MemoryStream ToMemoryStream()
        {
            var raw = new MemoryStream();
            var header = this.header.ToArray();
            raw.WriteByte(this.id);
            raw.WriteByte(header[0]);
            raw.WriteByte(header[1]);
            raw.WriteByte(header[2]);
            raw.Write(this.data.ToArray(), 0, Convert.ToUInt16(this.data.Length));
            return raw;
        }
    }
}
