using System;
using System.Linq;
using System.IO;

namespace Advanced.Message.PC
{
    /// <summary>
    /// Starts a simulation with a network of the given Id.
    /// </summary>
    public class StartSimulation
    {
        /// <summary>
        /// The MessageId.
        /// </summary>
        public const byte MessageId = 0x84;
        /// <summary>
        /// The ResponseId.
        /// </summary>
        public const byte ResponseId = 0x85;
        /// <summary>
        /// Gets NetworkId.
        /// </summary>
        public byte NetworkId { get; set; }
        /// <summary>
        /// Gets OK.
        /// </summary>
        public bool OK { get; private set; }
        /// <summary>
        /// Gets FailureReason.
        /// </summary>
        public byte FailureReason { get; set; }
        /// <summary>
        /// Gets UserLevel.
        /// </summary>
        public byte UserLevel { get; set; }
        /// <summary>
        /// Initializes a new instance of the <see cref="StartSimulation"/> class.
        /// </summary>
        public StartSimulation()
        {

        }

        /// <summary>
        /// Initializes a new instance of the <see cref="StartSimulation"/> class.
        /// </summary>
        /// <param name="data">
        /// The data.
        /// </param>
        public StartSimulation(MemoryStream data)
        {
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
            message.Id = StartSimulation.MessageId;
            message.ToAddress = (ushort)ToAddress.PANEL;
            message.SubCommand = (byte)SubCommand.NONE;
            message.Data.WriteByte(this.NetworkId);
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
            this.NetworkId = raw[0];
            this.OK = Convert.ToBoolean(raw[1]);
            this.FailureReason = raw[2];
            this.UserLevel = raw[3];

        }


    }
}
