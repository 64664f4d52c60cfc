/*
 * Builds the zone text message: an id and length byte, the zone low byte first, then exactly 26
 * text bytes. Shorter text is padded with zero bytes and longer text is cut off, so the message
 * length never varies.
 */
namespace Advanced.Message.Network
{
    using System;
    using System.IO;
    using System.Xml.Serialization;

    /// <summary>
    /// Defines the contains_ZONE_TEXT: the text of one zone, sent in a fixed field of 26 characters.
    /// </summary>
    [Serializable]
    [XmlTypeAttribute(AnonymousType = true)]
    [XmlRootAttribute(Namespace = "", IsNullable = false)]
    public class ContainsZoneText
    {
        private const int TextLength = 26;

        public ContainsZoneText()
        {
            this.Id = networkMessageId.contains_ZONE_TEXT;
            // Four header bytes (id, length, two zone bytes) plus the 26 text bytes make a Length
            // of 30.
            this.Length = 4 + TextLength;
        }

        [XmlElementAttribute(Order = 0)]
        public ushort Zone { get; set; }

        [XmlElementAttribute(Order = 1)]
        public string Text { get; set; }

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
            for (int n = 0; n < TextLength; n++)
            {
                // Each character is written as one byte. For example, "AB" gives 0x41, 0x42 and
                // then 24 zeros, and a null Text gives 26 zeros. A character above 255 makes
                // Convert.ToByte throw OverflowException.
                message.WriteByte(Text != null && n < Text.Length ? Convert.ToByte(Text[n]) : (byte)0);
            }
            return message;
        }
    }
}
