/*
 * Feeds a Node scripted panel replies. Answer reads each request the node builds and returns the
 * packet for it, and Received wraps that packet so ProcessMessage can take it as a message from
 * the panel. The first test runs the identity exchange, then alternates GetNextRequest and
 * ProcessMessage until the node clears its more flag. It checks what was collected, then repeats
 * the download after Reset. The second test checks the statuses the node gives for a reply it does
 * not know and for a capability list it does not accept.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Advanced.Message;
using ServiceTool.Domain;
using Xunit;

namespace ServiceTool.Tests
{
    /// <summary>
    /// Drives a Node through a download as the communication service does, with the replies of a
    /// panel of node 3 that holds two points in two zones, two log events and their histories.
    /// </summary>
    public class DownloadTests
    {
        /// <summary>
        /// Puts the sub-code, a length byte, the parameters and a closing 0xF0 after a fixed
        /// four-byte header. The length counts the sub-code, itself and the parameters, but not the
        /// 0xF0. For "1.2\0" the body is 28, 6, the four text bytes and 0xF0, so the packet is
        /// eleven bytes long.
        /// </summary>
        private static byte[] Bms(byte sub, IEnumerable<byte> parameters)
        {
            List<byte> data = new List<byte> { sub, 0 };
            data.AddRange(parameters);
            data[1] = (byte)data.Count;
            data.Add(0xF0);
            return new byte[] { 0x80, 0, 3, 0 }.Concat(data).ToArray();
        }

        private static IEnumerable<byte> Capability(byte id)
        {
            // Each record is the id, six fixed bytes, then the text padded with NULs to 26 bytes,
            // which makes 33 bytes in all.
            return new byte[] { id, 1, 0, 1, 0, 1, 0 }.Concat(Encoding.ASCII.GetBytes("Capability".PadRight(26, '\0')));
        }

        private static byte[] Answer(byte[] request)
        {
            // A request whose first byte is 104 gets three capability records, with ids 0, 1 and
            // 2. Every other request is dispatched on its fifth byte.
            if (request[0] == 104)
            {
                return new byte[] { 105, 0, 0, 0, 0, 3, 0, 3, 33 }.Concat(Capability(0)).Concat(Capability(1)).Concat(Capability(2)).ToArray();
            }
            // Only requests longer than eight bytes give an index from their eighth byte. The
            // point and history replies echo that index.
            int index = request.Length > 8 ? request[7] : 0;
            switch (request[4])
            {
                case 48:
                    return Bms(19, new byte[] { 3, 1, 0, 0, 0, 7, 2, 1, 2, 0 });
                case 56:
                    return Bms(29, new byte[] { 3 }.Concat(Encoding.ASCII.GetBytes("Site A\0")));
                case 55:
                    return Bms(28, Encoding.ASCII.GetBytes("1.2\0"));
                case 47:
                    return Bms(18, new byte[] { (byte)index, 0, 3, 0, (byte)index, 0, 1, 0, 0, 0, 1, (byte)(4 + index), 0, 1, 0, 0, 0, 0, 0, 0, 0 }
                        .Concat(Encoding.ASCII.GetBytes("Point " + index + "\0\0")));
                case 40:
                    return Bms(13, new byte[] { request[6], 0 }.Concat(Encoding.ASCII.GetBytes("Zone " + request[6] + "\0")));
                case 52:
                    // The log reply holds every slot from the requested start up to 2. A start of
                    // 1 gives a count of 2 and two 16-byte entries, one for slot 1 and one for
                    // slot 2.
                    int start = request[6];
                    List<byte> log = new List<byte> { 10, 0, 2, 0, 2, 0, (byte)start, 0, (byte)(3 - start) };
                    for (int slot = start; slot <= 2; slot++)
                    {
                        log.AddRange(new byte[] { 3, 1, (byte)(4 + slot), 1, (byte)slot, 0, 1, 0, 0, 0, (byte)slot, 0, 0, 0, 0, 0 });
                    }
                    return Bms(24, log);
                case 92:
                    // An index of 1 gives two history records of 29 bytes each.
                    byte count = (byte)(3 - index);
                    return Bms(34, new byte[] { 3, (byte)index, 0, count }.Concat(Enumerable.Repeat((byte)1, 29 * count)));
            }
            return null;
        }

        private static IAdvancedMessage Received(byte[] packet)
        {
            return new AdvancedMessage(new MemoryStream(packet.Concat(new byte[] { 0, 0 }).ToArray()));
        }

        [Fact]
        public void ANodeDownloadsPointsZonesLogsAndHistories()
        {
            Node node = new Node();
            node.Reset();
            Assert.Equal(Node.MessageStatus.Ok, node.ProcessMessage(Received(Answer(node.GetIdentityRequest().ToArray()))));
            Assert.Equal(3, node.NetworkId);

            Func<int> download = () =>
            {
                bool more = true;
                int requests = 0;
                // The cap of 100 turns a node that never clears more into a failed assertion
                // rather than an endless loop. The counter only rises while more is true, so it
                // equals the number of GetNextRequest calls.
                while (more && requests++ < 100)
                {
                    IAdvancedMessage request = node.GetNextRequest(ref more);
                    if (request != null)
                    {
                        Assert.Equal(Node.MessageStatus.Ok, node.ProcessMessage(Received(Answer(request.ToArray()))));
                    }
                }
                Assert.False(more);
                return requests;
            };
            int first = download();

            Assert.Equal("Site A", node.Name);
            Assert.Equal("1.2", node.ProductVersion);
            Assert.Equal(new[] { "Point 1", "Point 2" }, node.Points.Select(p => p.Description));
            Assert.Equal(new[] { "Zone 1", "Zone 2" }, node.Zones.Select(z => z.Text));
            Assert.Equal(2, node.LogEntries.Count);
            Assert.Equal(2, node.HistoryEntries.Count);
            Assert.Equal(100, node.GetProgress());

            node.Reset();
            // The second pass gets no new identity reply, yet it must issue as many requests as
            // the first and reach 100 again.
            Assert.Equal(first, download());
            Assert.Equal(100, node.GetProgress());
        }

        [Fact]
        public void AnUnknownReplyOrAPanelWithoutCapabilitiesEndsTheDownload()
        {
            Node node = new Node();
            node.Reset();
            Assert.Equal(Node.MessageStatus.MessageNotRecognised, node.ProcessMessage(Received(Bms(99, new byte[0]))));

            bool more = true;
            node.GetNextRequest(ref more);
            // This reply carries one capability record, with id 9, instead of the ids 0 to 2 that
            // the first test's node accepts.
            Assert.Equal(Node.MessageStatus.Incompatible, node.ProcessMessage(Received(new byte[] { 105, 0, 0, 0, 0, 1, 0, 1, 33 }.Concat(Capability(9)).ToArray())));
        }
    }
}
