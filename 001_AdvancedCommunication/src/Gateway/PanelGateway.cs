using System.IO;

using Advanced.Communication.Physical;
using Advanced.Communication.Protocol;
using Advanced.Communication.Protocol.Advanced;

namespace Advanced.Communication.Gateway
{
    /// <summary>
    /// Event signatures the gateway uses to report connection and incoming messages.
    /// </summary>
    public delegate void OnConnectedEventHandler(object sender);
    public delegate void OnConnectionLostEventHandler(object sender);

    /// <summary>
    /// msg holds the message received from the panel.
    /// </summary>
    public delegate void OnMessageReceivedHandler(object sender, MemoryStream msg);
}
