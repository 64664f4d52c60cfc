/*
 * Delegate and event data passing on the NetworkId taken from a received identity.
 */
namespace Advanced.Communication.Service
{
    public delegate void IdentityReceivedEventHandler(object sender, IdentityReceivedEventArgs e);

    public class IdentityReceivedEventArgs : System.EventArgs
    {
        public int NetworkId { get; set; }
    }
}
