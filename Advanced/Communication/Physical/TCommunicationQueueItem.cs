/*
 * Holds a private copy of one outgoing byte array, so callers may reuse their buffer after
 * queueing it.
 */
using System;

namespace Advanced.Communication.Physical
{
    public class TCommunicationQueueItem
    {
        public byte[] Data { get; private set; }
        public TCommunicationQueueItem (byte[] data_source)
        {
            Data = new byte[data_source.Length];
            data_source.CopyTo(Data, 0);
        }
    }
}
