/*
 * Checks the byte framing protocol and the gateway that sends and receives through a link. A
 * framed message gets start and end markers and escaped content, a frame is found among leading
 * junk and checked, and a corrupted frame is refused. The gateway tests use an in-memory link that
 * records each transmission and raises receive events on demand. Through it they check that a
 * request goes out framed and that a reply split over two receives arrives as one message. They
 * also check that an unanswered request is retried before the connection is reported lost.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Advanced.Communication.Gateway;
using Advanced.Communication.Physical;
using Advanced.Communication.Protocol.Advanced;
using Advanced.Message;
using Advanced.Message.BMS;
using Xunit;

namespace ServiceTool.Tests
{
    public class CommunicationTests
    {
        /// <summary>
        /// The panel's end of a link: it keeps what the gateway sends and answers through Reply.
        /// </summary>
        private class PanelEnd : ICommunication
        {
            /// <summary>
            /// The tests poll this list under the same lock, because Transmit may be called from a
            /// thread other than the test's.
            /// </summary>
            public List<byte[]> Sent = new List<byte[]>();
            public event OnReceiveEventHandler OnReceive;
            public bool Open { get; set; }

            public bool Transmit(MemoryStream buffer)
            {
                lock (Sent) Sent.Add(buffer.ToArray());
                return true;
            }

            public void Reply(byte[] bytes)
            {
                OnReceive(this, new MemoryStream(bytes));
            }

            public void Dispose()
            {
            }
        }

        /// <summary>
        /// The expected frame is built by a fresh protocol instance, so expected and actual bytes
        /// come from the same encoder.
        /// </summary>
        private static byte[] Framed(IAdvancedMessage message)
        {
            MemoryStream framed = new MemoryStream();
            new AdvancedCommsProtocol().CreatePacket(message, ref framed);
            return framed.ToArray();
        }

        [Fact]
        public void CommsProtocolStuffsChecksAndRefusesACorruptFrame()
        {
            AdvancedBmsMessage message = new AdvancedBmsMessage();
            message.Data.Write(new byte[] { 0xF9, 0xFA, 0xFF }, 0, 3);
            byte[] frame = Framed(message);
            Assert.Equal(0xFE, frame[0]);
            // The payload F9 FA FF comes out as F9, FA 00, FA 05: F9 passes unchanged, FA becomes
            // FA 00, and FF becomes FA followed by its excess over FA.
            Assert.Equal(new byte[] { 0x80, 0, 0, 0, 0xF9, 0xFA, 0x00, 0xFA, 0x05 }, frame.Skip(1).Take(9));
            Assert.Equal(0xFD, frame.Last());
            // Between the markers no byte exceeds FA, so FD and FE can only appear as frame
            // boundaries.
            Assert.DoesNotContain(frame.Skip(1).Take(frame.Length - 2), b => b > 0xFA);

            AdvancedCommsProtocol protocol = new AdvancedCommsProtocol();
            // Two junk bytes come before the frame, so Find must skip to the FE start marker.
            protocol.Add(new MemoryStream(new byte[] { 0x11, 0x22 }.Concat(frame).ToArray()));
            MemoryStream packet = new MemoryStream();
            Assert.True(protocol.Find(ref packet));
            Assert.True(protocol.ProcessPacket(ref packet));
            // The processed packet holds the message's own bytes followed by two more, which the
            // comparison drops.
            Assert.Equal(message.ToArray(), packet.ToArray().Take((int)packet.Length - 2));

            // Index 5 is the first payload byte, and flipping its low bit turns F9 into F8, which
            // processing must reject.
            frame[5] ^= 0x01;
            packet = new MemoryStream(frame);
            Assert.False(new AdvancedCommsProtocol().ProcessPacket(ref packet));
        }

        [Fact]
        public void GatewaySendsFramedAndHandsOnTheAnswer()
        {
            PanelEnd panel = new PanelEnd();
            PanelGateway gateway = new PanelGateway(panel, new AdvancedCommsProtocol());
            List<byte[]> received = new List<byte[]>();
            gateway.OnMessageReceived += (sender, message) => { lock (received) received.Add(message.ToArray()); };

            AdvancedBmsMessage request = new AdvancedBmsMessage();
            new BmsNodeOverview().PrepareToSend(ref request);
            gateway.AddOutMessage(request);
            // Sending is not synchronous with AddOutMessage, so the test waits up to two seconds
            // for the one transmission.
            Assert.True(SpinWait.SpinUntil(() => { lock (panel.Sent) return panel.Sent.Count == 1; }, 2000));
            Assert.Equal(Framed(request), panel.Sent[0]);

            AdvancedBmsMessage answer = new AdvancedBmsMessage();
            answer.Data.Write(new byte[] { BmsNodeOverview.ResponseId, 2, 0xF0 }, 0, 3);
            byte[] framed = Framed(answer);
            // The first piece holds FE and three header bytes, so the gateway must join data
            // across two receive events.
            panel.Reply(framed.Take(4).ToArray());
            panel.Reply(framed.Skip(4).ToArray());
            Assert.True(SpinWait.SpinUntil(() => { lock (received) return received.Count == 1; }, 2000));
            // The received message, rebuilt from its bytes, must match the answer byte for byte.
            Assert.Equal(answer.ToArray(), new AdvancedMessage(new MemoryStream(received[0])).ToArray());
            gateway.Disconnect();
        }

        [Fact]
        public void GatewayLosesTheConnectionWhenNoAnswerComes()
        {
            PanelEnd panel = new PanelEnd();
            PanelGateway gateway = new PanelGateway(panel, new AdvancedCommsProtocol());
            ManualResetEvent lost = new ManualResetEvent(false);
            gateway.OnConnectionLost += sender => lost.Set();

            AdvancedBmsMessage request = new AdvancedBmsMessage();
            request.Timeout = 100;
            gateway.AddOutMessage(request);
            Assert.True(lost.WaitOne(2000));
            // With no reply, the request is expected to go out three times before OnConnectionLost
            // fires.
            Assert.Equal(3, panel.Sent.Count);
            gateway.Disconnect();
        }
    }
}
