namespace Advanced.Message.Network
{
    using System;
    using System.IO;

    /// <summary>
    /// Defines the contains_EVENT_REQD: a panel asks for the state of a point, laid out as
    /// contains_EVENT_STATE is, the sub address counted from one.
    /// </summary>
    public class ContainsEventReqd
    {
        public byte Node { get; set; }
        public byte Loop { get; set; }
        public byte Address { get; set; }
        public byte SubAddress { get; set; }
        public byte State { get; set; }

        public ContainsEventReqd(MemoryStream messageData)
        {
            var raw = messageData.ToArray();
            this.Node = raw[2];
            this.Loop = raw[3];
            this.Address = raw[4];
            this.SubAddress = Convert.ToByte(raw[5] - 1);
            this.State = raw[6];
        }
    }
}
