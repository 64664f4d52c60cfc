namespace Advanced.Communication.Protocol.Advanced
{
    /// <summary>
    /// Framing byte values. EOQ and BMS_EOM share 0xfd.
    /// </summary>
    public enum Framing
    {
        STUFF = 0xfa,
        SON = 0xfb,
        ENM = 0xfc,
        EOQ = 0xfd,
        BMS_EOM = 0xfd,
        SOM = 0xfe,
        EOA = 0xff
    }

    public enum MessageType
    {
        qa_QUESTION,
        qa_ANSWER,
    }
}
