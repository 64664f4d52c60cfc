/*
 * Serialises an answer to a search-for-index request. PrepareToSend writes the id, the length,
 * then each field in the same order as the XML elements, splitting every ushort low byte first.
 * The constructor sets Length to 14, matching the 14 bytes PrepareToSend writes, counting the id
 * and length bytes themselves.
 */
namespace Advanced.Message.Network
{
    using System;
    using System.IO;
    using System.Xml.Serialization;

    /// <summary>
    /// Defines the contains_ANSWER_TO_SEARCH_INDEX: the fields of a RequestSearchForIndex echoed in
    /// the same order, the status in place of the request's supplemental byte, then the point index
    /// found.
    /// </summary>
    [Serializable]
    [XmlTypeAttribute(AnonymousType = true)]
    [XmlRootAttribute(Namespace = "", IsNullable = false)]
    public class ContainsAnswerToSearchIndex
    {
        public ContainsAnswerToSearchIndex()
        {
            this.Id = networkMessageId.contains_ANSWER_TO_SEARCH_INDEX;
            this.Length = 14;
        }

        /// <summary>
        /// The Order values fix the XML element order and mirror the byte order written by
        /// PrepareToSend.
        /// </summary>
        [XmlElementAttribute(Order = 0)]
        public ushort Zone { get; set; }

        [XmlElementAttribute(Order = 1)]
        public ushort StartIndex { get; set; }

        [XmlElementAttribute(Order = 2)]
        public byte ConditionByte1 { get; set; }

        [XmlElementAttribute(Order = 3)]
        public byte ConditionByte2 { get; set; }

        [XmlElementAttribute(Order = 4)]
        public SearchDirection SearchDirection { get; set; }

        [XmlElementAttribute(Order = 5)]
        public byte Status { get; set; }

        [XmlElementAttribute(Order = 6)]
        public byte ConditionByte3 { get; set; }

        [XmlElementAttribute(Order = 7)]
        public byte ConditionByte4 { get; set; }

        [XmlElementAttribute(Order = 8)]
        public ushort PointIndex { get; set; }

        /// <summary>
        /// Id and Length are XML attributes, but they come first in the byte form.
        /// </summary>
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
            // Low byte first: a Zone of 0x0102 is written as 02 then 01.
            message.WriteByte(Convert.ToByte((Zone & 0xFF00) >> 8));
            message.WriteByte(Convert.ToByte(StartIndex & 0xFF));
            message.WriteByte(Convert.ToByte((StartIndex & 0xFF00) >> 8));
            message.WriteByte(ConditionByte1);
            message.WriteByte(ConditionByte2);
            message.WriteByte(Convert.ToByte(SearchDirection));
            message.WriteByte(Status);
            message.WriteByte(ConditionByte3);
            message.WriteByte(ConditionByte4);
            // Example: a PointIndex of 300 (0x012C) goes out as 0x2C then 0x01.
            message.WriteByte(Convert.ToByte(PointIndex & 0xFF));
            message.WriteByte(Convert.ToByte((PointIndex & 0xFF00) >> 8));
            // Returned positioned at its end; rewind it before reading.
            return message;
        }
    }
}
