/*
 * What PanelGateway needs from a protocol: buffering and splitting incoming bytes into packets,
 * framing messages, and per-message response rules.
 */
using System;
using System.IO;

namespace Advanced.Communication.Protocol
{
    public interface IProtocol
    {
        void Add(MemoryStream buffer);
        bool Find(ref MemoryStream buffer);
        void Remove(UInt16 length);
        void CreatePacket(object message, ref MemoryStream framed_buffer);
        bool ProcessPacket(ref MemoryStream packet);
        bool ExpectResponse(object packet);
        int GetPacketTimeout(object packet);
    }
}
