/*
 * Checks the byte layouts that the BMS, PC and network message classes write and read, using fixed
 * arrays. Requests are filled by PrepareToSend and compared byte for byte. Replies are parsed from
 * a MemoryStream, and their Data is turned into the typed message whose fields are asserted.
 */
using System.IO;
using Advanced.Message.BMS;
using Advanced.Message.Network;
using Advanced.Message.PC;
using Xunit;

namespace ServiceTool.Tests
{
    public class MessageTests
    {
        [Fact]
        public void BmsNodeOverviewRequestAndReply()
        {
            AdvancedBmsMessage request = new AdvancedBmsMessage();
            request.ToAddress = 3;
            request.SequenceNumber = 7;
            // PrepareToSend fills the request whose address and sequence number were set just
            // above, and both show up in the bytes the request produces.
            new BmsNodeOverview().PrepareToSend(ref request);
            Assert.Equal(new byte[] { 0x80, 3, 0, 7, BmsNodeOverview.MessageId, 2, 0xF0 }, request.ToArray());

            // The parsed fields take two-byte values low byte first: 0x34, 0x12 gives StatusCheck
            // 0x1234, and 0x10, 0x01 gives QuantityPointsInUse 0x0110.
            AdvancedBmsMessage reply = new AdvancedBmsMessage(new MemoryStream(new byte[]
                { 0x80, 0, 3, 7, BmsNodeOverview.ResponseId, 12, 3, 2, 0x34, 0x12, 4, 9, 5, 1, 0x10, 0x01 }));
            Assert.Equal(BmsNodeOverview.ResponseId, reply.SubCommand);
            BmsNodeOverview overview = new BmsNodeOverview(reply.Data);
            Assert.Equal(3, overview.NodeId);
            Assert.Equal(0x1234, overview.StatusCheck);
            Assert.Equal(9, overview.ProductCode);
            Assert.Equal(1, overview.MajorSoftwareRevision);
            Assert.Equal(0x0110, overview.QuantityPointsInUse);
        }

        [Fact]
        public void PanelCapabilityRequestAndReply()
        {
            AdvancedPcMessage request = new AdvancedPcMessage();
            new PanelCapability(1, 0).PrepareToSend(ref request);
            Assert.Equal(new byte[] { PanelCapability.MessageId, 0, 0, 0, 1, 0 }, request.ToArray());

            AdvancedPcMessage reply = new AdvancedPcMessage(new MemoryStream(new byte[]
                { PanelCapability.ResponseId, 0, 0, 0, 1, 6, 0, 2, 2, 0, 1, 2, 2 }));
            PanelCapability capability = new PanelCapability(reply.Data);
            Assert.Equal(2, capability.NumberOfEntries);
            MemoryStream entry = new MemoryStream();
            // GetCapability writes the bytes of the entry asked for into the stream. Entry 1 gives
            // two bytes, and entry 2 writes nothing.
            capability.GetCapability(ref entry, 1);
            Assert.Equal(new byte[] { 2, 2 }, entry.ToArray());
            entry = new MemoryStream();
            capability.GetCapability(ref entry, 2);
            Assert.Equal(0, entry.Length);
        }

        [Fact]
        public void StartSimulationRequestCarriesItsNetwork()
        {
            AdvancedPcMessage request = new AdvancedPcMessage();
            new StartSimulation { NetworkId = 2 }.PrepareToSend(ref request);
            Assert.Equal(new byte[] { StartSimulation.MessageId, 0, 0, 0, 2 }, request.ToArray());
        }

        [Fact]
        public void NetworkMessagesLayDownTheirLength()
        {
            // Each message type is wrapped in a NetworkMessage. Its serialized length must match
            // MyLength and also the value stored in byte 1.
            foreach (object item in new object[] {
                new ContainsZoneState { Zone = 0x0102, State = 5, Options = 3, MagicNumber = 0x0A0B },
                new ContainsZoneText { Zone = 2, Text = "Stairs" },
                new ContainsAnswerToSearchIndex { Zone = 2, StartIndex = 1, PointIndex = 9 } })
            {
                NetworkMessage message = new NetworkMessage { Item = item };
                byte[] bytes = message.ToMemoryStream().ToArray();
                Assert.Equal(message.MyLength, bytes.Length);
                Assert.Equal(bytes.Length, bytes[1]);
            }
            byte[] state = new NetworkMessage { Item = new ContainsZoneState { Zone = 0x0102, State = 5, Options = 3, MagicNumber = 0x0A0B } }.ToMemoryStream().ToArray();
            // For the zone state, byte 1 holds the total length of 11. Zone 0x0102 is written as
            // 2, 1 and MagicNumber 0x0A0B as 0x0B, 0x0A.
            Assert.Equal(new byte[] { 225, 11, 2, 1, 5, 0, 0, 0, 3, 0x0B, 0x0A }, state);
        }
    }
}
