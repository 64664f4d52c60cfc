/*
 * Raised after a connect attempt. Success tells whether the link opened.
 */
namespace Advanced.Communication.Service
{
    public delegate void ConnectionEventHandler(object sender, ConnectionEventArgs e);

    public class ConnectionEventArgs : System.EventArgs
    {
        public bool Success { get; set; }
    }
}
