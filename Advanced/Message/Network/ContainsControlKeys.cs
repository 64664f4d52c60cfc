/*
 * Builds the six-byte control-key message: an id byte and a length byte, then the target node, the
 * keys byte and the home zone. PrepareToSend writes them in that order, with the zone split low
 * byte first. The XML attributes give the same fields a serializable form, with the elements
 * ordered as on the wire.
 */
namespace Advanced.Message.Network
{
    using System;
    using System.IO;
    using System.Xml.Serialization;

    /// <summary>
    /// Defines the contains_CONTROL_KEYS: a control key pressed on a node, with the node it is
    /// meant for and the node's home zone.
    /// </summary>
    [Serializable]
    [XmlTypeAttribute(AnonymousType = true)]
    [XmlRootAttribute(Namespace = "", IsNullable = false)]
    public class ContainsControlKeys
    {
        public ContainsControlKeys()
        {
            this.Id = networkMessageId.contains_CONTROL_KEYS;
            // Six is the byte count PrepareToSend writes: id, length, node, keys and two zone
            // bytes.
            this.Length = 6;
        }

        [XmlElementAttribute(Order = 0)]
        public byte TargetNode { get; set; }

        [XmlElementAttribute(Order = 1)]
        public byte Keys { get; set; }

        [XmlElementAttribute(Order = 2)]
        public ushort HomeZone { get; set; }

        [XmlAttributeAttribute()]
        public networkMessageId Id { get; set; }

        [XmlAttributeAttribute()]
        public byte Length { get; set; }

        public MemoryStream PrepareToSend()
        {
            MemoryStream message = new MemoryStream();
            message.WriteByte(Convert.ToByte(Id));
            message.WriteByte(Length);
            message.WriteByte(TargetNode);
            message.WriteByte(Keys);
            // The zone goes low byte first, so a HomeZone of 0x1234 is sent as 0x34 then 0x12.
            message.WriteByte(Convert.ToByte(HomeZone & 0xFF));
            message.WriteByte(Convert.ToByte((HomeZone & 0xFF00) >> 8));
            return message;
        }
    }
}
