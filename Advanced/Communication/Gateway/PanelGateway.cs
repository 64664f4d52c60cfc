/*
 * Connects outgoing and incoming traffic on one link through two threads of control. A dedicated
 * background thread takes messages from out_queue one at a time and blocks on packet_received
 * until an answer arrives, a timeout passes or running is cleared. The link's receive callback
 * feeds bytes to the protocol under receive_lock, then signals that thread and raises
 * OnMessageReceived. The protocol object is shared by both sides, which is why swapping it goes
 * through receive_lock.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

using Advanced.Communication.Physical;
using Advanced.Communication.Protocol;
using Advanced.Communication.Protocol.Advanced;

namespace Advanced.Communication.Gateway
{
    public delegate void OnConnectedEventHandler(object sender);
    public delegate void OnConnectionLostEventHandler(object sender);

    public delegate void OnMessageReceivedHandler(object sender, MemoryStream msg);

    /// <summary>
    /// Carries messages between the program and a panel over one link. Messages queued by
    /// AddOutMessage are framed by the protocol and sent in turn on a thread of their own. One that
    /// expects a response waits for the next packet for its timeout, and is sent again up to
    /// MAX_ATTEMPTS times before the link counts as lost. Every valid packet received is handed on
    /// through OnMessageReceived.
    /// </summary>
    public class PanelGateway
    {
        /// <summary>
        /// With 3 attempts and a 500 ms timeout, an unanswered message gives up after about 1.5 s.
        /// </summary>
        private const int MAX_ATTEMPTS = 3;

        public event OnMessageReceivedHandler OnMessageReceived;
        public event OnConnectionLostEventHandler OnConnectionLost;

        private ICommunication communication;
        private ICommunicationChannelSpecification channel;
        private IProtocol protocol;
        /// <summary>
        /// Shared by every AddOutMessage caller and the sender thread, so it is only touched under
        /// its own lock.
        /// </summary>
        private Queue<object> out_queue = new Queue<object>();
        /// <summary>
        /// Wakes the sender thread as soon as a message is queued. Without it, the thread would
        /// only notice after its 50 ms wait ran out.
        /// </summary>
        private AutoResetEvent message_queued = new AutoResetEvent(false);
        /// <summary>
        /// Any valid received packet sets this, whatever its content. A waiting Send takes it as
        /// the answer.
        /// </summary>
        private AutoResetEvent packet_received = new AutoResetEvent(false);
        private object receive_lock = new object();
        /// <summary>
        /// volatile because the sender thread polls it while other threads clear it.
        /// </summary>
        private volatile bool running = true;

        public IProtocol Protocol
        {
            set
            {
                // Waits for any Received call in progress, so one incoming buffer is never split
                // across two protocols.
                lock (receive_lock)
                {
                    protocol = value;
                }
            }
        }

        /// <summary>
        /// The sender thread is already running when this body runs. Nothing can be queued before
        /// the constructor returns.
        /// </summary>
        public PanelGateway(ICommunication communication, IProtocol protocol) : this(protocol)
        {
            this.communication = communication;
            communication.OnReceive += Received;
        }

        public PanelGateway(ICommunicationChannelSpecification channel, IProtocol protocol) : this(protocol)
        {
            this.channel = channel;
            channel.OnRxReceived += ChannelReceived;
        }

        private PanelGateway(IProtocol protocol)
        {
            this.protocol = protocol;
            Thread thread = new Thread(SendMessages);
            thread.Name = "PanelGateway";
            // A background thread, so it does not keep the process alive.
            thread.IsBackground = true;
            thread.Start();
        }

        public void AddOutMessage(object message)
        {
            lock (out_queue)
            {
                // A null message is dequeued as if the queue were empty, so it is silently
                // dropped.
                out_queue.Enqueue(message);
            }
            message_queued.Set();
        }

        /// <summary>
        /// Stops sending and closes the link; messages still queued are dropped.
        /// </summary>
        public void Disconnect()
        {
            // Set after clearing running so a sender thread waiting on message_queued wakes, sees
            // false and exits. A Send in progress stops after its current wait.
            running = false;
            message_queued.Set();
            if (communication != null)
            {
                communication.OnReceive -= Received;
                communication.Open = false;
            }
            if (channel != null)
            {
                channel.OnRxReceived -= ChannelReceived;
                channel.CloseConnection();
            }
        }

        /// <summary>
        /// Does nothing after Disconnect, because running is already false.
        /// </summary>
        public void Dispose()
        {
            if (running)
            {
                Disconnect();
            }
        }

        /// <summary>
        /// Messages go out strictly in queue order. The next one is not sent until the current one
        /// is answered or has used up its attempts.
        /// </summary>
        private void SendMessages()
        {
            while (running)
            {
                object message = null;
                lock (out_queue)
                {
                    if (out_queue.Count > 0)
                    {
                        message = out_queue.Dequeue();
                    }
                }
                if (message == null)
                {
                    message_queued.WaitOne(50);
                }
                else if (!Send(message) && running && OnConnectionLost != null)
                {
                    OnConnectionLost(this);
                }
            }
        }

        /// <summary>
        /// False when a message that expects a response had none after every attempt.
        /// </summary>
        private bool Send(object message)
        {
            // A local copy, so a protocol swapped mid-send cannot mix one protocol's framing with
            // another's timeout for the same message.
            IProtocol sending = protocol;
            // When no response is expected, answered starts true and the first transmit returns at
            // once.
            bool answered = !sending.ExpectResponse(message);
            for (int attempt = 0; attempt < MAX_ATTEMPTS && running; attempt++)
            {
                MemoryStream framed = new MemoryStream();
                sending.CreatePacket(message, ref framed);
                // Reset before transmitting, so a packet that arrived before this attempt does not
                // count as its answer.
                packet_received.Reset();
                if (communication != null)
                {
                    communication.Transmit(framed);
                }
                else
                {
                    channel.Transmit(framed.ToArray());
                }
                // The timeout is in milliseconds and applies to each attempt separately.
                if (answered || packet_received.WaitOne(sending.GetPacketTimeout(message)))
                {
                    return true;
                }
            }
            // Reached only when attempts ran out or running was cleared. It is true only for
            // messages that expect no response.
            return answered;
        }

        private void ChannelReceived(object sender, TOnRxReceivedArgs e)
        {
            Received(sender, new MemoryStream(e.Data));
        }

        /// <summary>
        /// Runs on the thread the link raises its receive event on.
        /// </summary>
        private void Received(object sender, MemoryStream buffer)
        {
            List<MemoryStream> packets = new List<MemoryStream>();
            lock (receive_lock)
            {
                protocol.Add(buffer);
                MemoryStream packet = new MemoryStream();
                while (protocol.Find(ref packet))
                {
                    // The found packet's bytes are dropped from the protocol buffer before
                    // processing. A packet that ProcessPacket rejects is still removed and then
                    // discarded.
                    protocol.Remove(Convert.ToUInt16(packet.Length));
                    if (protocol.ProcessPacket(ref packet))
                    {
                        packets.Add(packet);
                    }
                    // A new stream each time, because the previous one may now be held in packets.
                    packet = new MemoryStream();
                }
            }
            // Events are raised outside receive_lock, so a slow handler does not hold up other
            // received data or a protocol swap.
            foreach (MemoryStream packet in packets)
            {
                packet_received.Set();
                if (OnMessageReceived != null)
                {
                    OnMessageReceived(this, packet);
                }
            }
        }
    }
}
