using System;
using System.Linq;
using System.IO;
namespace Advanced.Message.PC
{
    /// <summary>
    /// Defines a Setup Text packet. This contains the name of the panel.
    /// </summary>
    public class SetupText
    {
        /// <summary>
        /// Gets or sets Message ID.
        /// </summary>
        public const byte MessageId = 011;
        /// <summary>
        /// Gets or Respomse ID.
        /// </summary>
        public const byte ResponseId = 012;

        /// <summary>
        /// Gets or sets the panel name.
        /// </summary>
        public string PanelName
        {
            get
            {
                return this.panel_name;
            }
        }

        /// <summary>
        /// The panel name.
        /// </summary>
        private string panel_name = "";
        /// <summary>
        /// Initializes a new instance of the <see cref="SetupText"/> class.
        /// </summary>
        public SetupText()
        {
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="SetupText"/> class.
        /// </summary>
        /// <param name="data">
        /// The data.
        /// </param>
        public SetupText(MemoryStream data)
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
            message.Id = Convert.ToByte(PacketType.DOWNLOAD);
            message.ToAddress = (ushort)ToAddress.PANEL;
            message.SubCommand = (byte)SubCommand.SETUP_TEXT;
            message.Data.WriteByte(0); //specifies full set of text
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
            int i;
            bool terminator = false;
            panel_name = "";
            for (i = 1; i < raw.Length && terminator == false; i++)
            {
                if (raw[i] != 0x00)
                {
                    panel_name += Convert.ToChar(raw[i]).ToString();
                }
                else
                {
                    terminator = true;
                }
            }
        }
    }
}
