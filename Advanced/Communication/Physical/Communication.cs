/*
 * Routes traffic through one of several links. Add stores each link by name and subscribes to its
 * OnReceive. Setting Id picks the active link, and Open, Transmit and incoming data all use that
 * one. Id must name an added link before Open is set or Transmit is called.
 */
using System.Collections.Generic;
using System.IO;

namespace Advanced.Communication.Physical
{
    /// <summary>
    /// A set of named links of which one, chosen by Id, is in use: opening, sending and receiving
    /// all go through it.
    /// </summary>
    public class Communication : ICommunication
    {
        private Dictionary<string, ICommunication> channels = new Dictionary<string, ICommunication>();
        private ICommunication active;

        public event OnReceiveEventHandler OnReceive;

        public string Id
        {
            // A name never passed to Add makes the dictionary indexer throw KeyNotFoundException.
            set { active = channels[value]; }
        }

        public bool Open
        {
            get { return active != null && active.Open; }
            set { active.Open = value; }
        }

        public void Add(ICommunication channel, string name)
        {
            // A repeated name replaces the earlier entry.
            channels[name] = channel;
            channel.OnReceive += ChannelReceived;
        }

        public bool Transmit(MemoryStream buffer)
        {
            return active.Transmit(buffer);
        }

        public void Dispose()
        {
            foreach (ICommunication channel in channels.Values)
            {
                channel.Dispose();
            }
        }

        private void ChannelReceived(object sender, MemoryStream buffer)
        {
            // Every added link stays subscribed, so data arriving from any link other than the
            // active one is dropped here.
            if (sender == active && OnReceive != null)
            {
                OnReceive(this, buffer);
            }
        }
    }
}
