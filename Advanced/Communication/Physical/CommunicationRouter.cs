namespace Advanced.Communication.Physical
{
    /// <summary>
    /// Gives the channel of the kind asked for: the USB bulk device, or the serial port named;
    /// none where no port is named.
    /// </summary>
    public static class CommunicationRouter
    {
        public static ICommunicationChannelSpecification GetChannel(string port, TCommsChannel channel)
        {
            if (channel == TCommsChannel.USB_Renrozo)
            {
                return new TCommunicationChannelUSBRenrozo();
            }
            return string.IsNullOrEmpty(port) ? null : new TCommunicationChannelRS232(port);
        }
    }
}
