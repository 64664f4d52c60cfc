using System;
using System.Linq;
using System.IO;
namespace Advanced.Message.PC
{
    /// <summary>
    /// Defines a Panel Capability packet. This is used to identify the capabilities of a panel
    /// </summary>
    public class PanelCapability
    {
        /// <summary>
        /// The message id.
        /// </summary>
        public const byte MessageId = 104;
        /// <summary>
        /// The response id.
        /// </summary>
        public const byte ResponseId = 105;


        /// <summary>
        /// Gets or sets the application id.
        /// </summary>
        private byte application_id;
        /// <summary>
        /// Gets or sets size.
        /// </summary>
        private byte size;
        /// <summary>
        /// Gets or sets the start index.
        /// </summary>
        private byte start_index;
        /// <summary>
        /// Gets or sets the number of Entries.
        /// </summary>
        private byte number_of_entries;
        /// <summary>
        /// Gets or sets the size of each entry.
        /// </summary>
        private byte size_of_entry;
        /// <summary>
        /// Defines capabilitites.
        /// </summary>
        private MemoryStream capabilities;

        /// <summary>
        /// Gets or sets the application id.
        /// </summary>
        public byte ApplicationId
        {
            get { return this.application_id; }
            set { this.application_id = value; }
        }
        /// <summary>
        /// Gets or sets Size.
        /// </summary>
        public byte Size
        {
            get { return this.size; }
            set { this.size = value; }
        }
        /// <summary>
        /// Gets or sets the StartIndex.
        /// </summary>
        public byte StartIndex
        {
            get { return this.start_index; }
            set { this.start_index = value; }
        }
        /// <summary>
        /// Gets or sets the NumberOfEntries.
        /// </summary>
        public byte NumberOfEntries
        {
            get { return this.number_of_entries; }
            set { this.number_of_entries = value; }
        }
        /// <summary>
        /// Gets or sets the SizeOfEntry.
        /// </summary>
        public byte SizeOfEntry
        {
            get { return this.size_of_entry; }
            set { this.size_of_entry = value; }
        }
        /// <summary>
        /// Gets or sets the capabilities.
        /// </summary>
        public MemoryStream Capabilities
        {
            get { return this.capabilities; }
            set { this.capabilities = value; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PanelCapability"/> class.
        /// </summary>
        /// <param name="application_id">
        /// The application_id.
        /// </param>
        /// <param name="start_index">
        /// The start_index.
        /// </param>
        public PanelCapability(byte application_id, byte start_index)
        {
            this.start_index = start_index;
            this.application_id = application_id;
            this.capabilities = new MemoryStream();
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="PanelCapability"/> class.
        /// </summary>
        /// <param name="data">
        /// The data.
        /// </param>
        public PanelCapability(MemoryStream data)
        {
            this.capabilities = new MemoryStream();
            this.Receive(data);
        }

        /// <summary>
        /// Instructs the class to load the message with what it needs to send.
        /// </summary>
        /// <param name="message">
        /// The <see cref="AdvancedPcMessage"/>.
        /// </param>
        public void PrepareToSend(ref AdvancedPcMessage message)
        {
            message.Id = PanelCapability.MessageId;
            message.ToAddress = (ushort)ToAddress.PANEL;
            message.SubCommand = (byte)SubCommand.NONE;
            message.Data.WriteByte(this.application_id);
            message.Data.WriteByte(this.start_index);
        }
        /// <summary>
        /// Instructs the class to extract what it needs from the returned message.
        /// </summary>
        /// <param name="data">
        /// The <see cref="MemoryStream"/>.
        /// </param>
        public void Receive(MemoryStream data)
        {
            var raw = data.ToArray();
            this.application_id = raw[0];
            this.size = raw[1];
            this.start_index = raw[2];
            this.number_of_entries = raw[3];
            this.size_of_entry = raw[4];
            for (byte i = 0; i < this.number_of_entries && 5 + (i + 1) * this.size_of_entry <= raw.Length; i++) 
            {
                this.capabilities.Write(raw, 5 + i * this.size_of_entry, this.size_of_entry);
            }
        }
        /// <summary>
        /// Gets the capability at the specified index.
        /// </summary>
        /// <param name="data">
        /// The data.
        /// </param>
        /// <param name="index">
        /// The index.
        /// </param>
        public void GetCapability(ref MemoryStream data, byte index)
        {
            var raw = this.capabilities.ToArray();
            if (index < this.number_of_entries && (index + 1) * this.size_of_entry <= raw.Length)
            {
                this.capabilities.Position = index * this.size_of_entry;
                data.Write(raw, index * this.size_of_entry, this.size_of_entry);
            }


        }
    }
}
