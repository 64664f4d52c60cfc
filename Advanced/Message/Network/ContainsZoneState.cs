/*
 * Builds the eleven-byte zone state message. After the id and length bytes, PrepareToSend writes
 * the zone, a four-byte state, the options byte and a magic number. Both 16-bit values are split
 * by hand, low byte first.
 */
namespace Advanced.Message.Network
{
    using System;
    using System.IO;
    using System.Xml.Serialization;

    /// <summary>
    /// Defines the contains_ZONE_STATE: the state of one zone of a simulated node.
    /// </summary>
    [Serializable]
    [XmlTypeAttribute(AnonymousType = true)]
    [XmlRootAttribute(Namespace = "", IsNullable = false)]
    public class ContainsZoneState
    {
        public ContainsZoneState()
        {
            this.Id = networkMessageId.contains_ZONE_STATE;
            // Eleven bytes: id 1, length 1, zone 2, state 4, options 1 and magic number 2.
            this.Length = 11;
        }

        [XmlElementAttribute(Order = 0)]
        public ushort Zone { get; set; }

        [XmlElementAttribute(Order = 1)]
        public uint State { get; set; }

        [XmlElementAttribute(Order = 2)]
        public byte Options { get; set; }

        [XmlElementAttribute(Order = 3)]
        public ushort MagicNumber { get; set; }

        [XmlAttributeAttribute()]
        public networkMessageId Id { get; set; }

        [XmlAttributeAttribute()]
        public byte Length { get; set; }

        public MemoryStream PrepareToSend()
        {
            MemoryStream message = new MemoryStream();
            message.WriteByte(Convert.ToByte(Id));
            message.WriteByte(Length);
            message.WriteByte(Convert.ToByte(Zone & 0xFF));
            message.WriteByte(Convert.ToByte((Zone & 0xFF00) >> 8));
            // BitConverter follows the host's byte order, so on a little-endian machine a State of
            // 0x01020304 is sent as 04 03 02 01. That matches the low-byte-first order of the
            // other fields.
            message.Write(BitConverter.GetBytes(State), 0, 4);
            message.WriteByte(Options);
            message.WriteByte(Convert.ToByte(MagicNumber & 0xFF));
            message.WriteByte(Convert.ToByte((MagicNumber & 0xFF00) >> 8));
            return message;
        }
    }
}
