/*
 * Contract of a physical link: open or close it, send a stream, and report incoming bytes through
 * OnReceive.
 */
using System.IO;

namespace Advanced.Communication.Physical
{
    public interface ICommunication
    {
        bool Open { 
            get; 
            set;
        }

        event OnReceiveEventHandler OnReceive;
        bool Transmit(MemoryStream buffer);
        void Dispose();
    }

    public delegate void OnReceiveEventHandler(object sender, MemoryStream buffer);
}
