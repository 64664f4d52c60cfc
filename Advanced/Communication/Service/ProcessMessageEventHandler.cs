/*
 * Delegate handing one incoming message, as a MemoryStream, to a processing handler.
 */
using System.IO;

namespace Advanced.Communication.Service
{
    public delegate void ProcessMessageEventHandler(object sender, MemoryStream message);
}
