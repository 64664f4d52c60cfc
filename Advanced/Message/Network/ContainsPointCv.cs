namespace Advanced.Message.Network
{
    using System;
    using System.Xml.Serialization;

    /// <summary>
    /// Defines the contains_POINT_CV: the current values of a point, with the fields and the
    /// layout of contains_NEW_POINT_ALARM under its own id.
    /// </summary>
    [Serializable]
    [XmlTypeAttribute(AnonymousType = true)]
    [XmlRootAttribute(Namespace = "", IsNullable = false)]
    public class ContainsPointCv : ContainsNewPointAlarm
    {
        public ContainsPointCv()
        {
            this.Id = networkMessageId.contains_POINT_CV;
        }
    }
}
