namespace Advanced.Message.Network
{
    using System;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System.IO;

    /// <summary>
    /// Defines the request_ZONE_TEXT.
    /// </summary>
    [Serializable]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [XmlTypeAttribute(AnonymousType = true)]
    [XmlRootAttribute(Namespace = "", IsNullable = false)]
    public class RequestZoneText
    {
#pragma warning disable
        /// <summary>
        /// Gets or sets the zoneField.
        /// </summary>
        private ushort zoneField;

        /// <summary>
        /// Gets or sets the Index.
        /// </summary>
        private ushort indexField;

        /// <summary>
        /// Gets or sets the Id.
        /// </summary>
        private requestMessageId idField;

        /// <summary>
        /// Gets or sets the value indicating whether the field is specified.
        /// </summary>
        private bool idFieldSpecified;

        /// <summary>
        /// Gets or sets the ParentId.
        /// </summary>
        private byte parentIdField;

        /// <summary>
        /// Gets or sets the Length.
        /// </summary>
        private byte lengthField;
#pragma warning restore
        /// <summary>
        /// Initializes a new instance of the <see cref="RequestZoneText"/> class.
        /// </summary>
        public RequestZoneText()
            : base()
        {
            this.idField = requestMessageId.request_ZONE_TEXT;
            this.parentIdField = ((byte)(229));
            this.lengthField = ((byte)(7));
        }

        /// <summary>
        /// Gets or sets the Zone.
        /// </summary>
        [XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 0)]
        public ushort Zone
        {
            get
            {
                return this.zoneField;
            }
            set
            {
                this.zoneField = value;
            }
        }

        /// <summary>
        /// Gets or sets the Index.
        /// </summary>
        [XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 1)]
        public ushort Index
        {
            get
            {
                return this.indexField;
            }
            set
            {
                this.indexField = value;
            }
        }

        /// <summary>
        /// Gets or sets the Id.
        /// </summary>
        [XmlAttributeAttribute()]
        public requestMessageId Id
        {
            get
            {
                return this.idField;
            }
            set
            {
                this.idField = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the Id is specified.
        /// </summary>
        [XmlIgnoreAttribute()]
        public bool IdSpecified
        {
            get
            {
                return this.idFieldSpecified;
            }
            set
            {
                this.idFieldSpecified = value;
            }
        }

        /// <summary>
        /// Gets or sets the ParentId.
        /// </summary>
        [XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(byte), "229")]
        public byte ParentId
        {
            get
            {
                return this.parentIdField;
            }
            set
            {
                this.parentIdField = value;
            }
        }

        /// <summary>
        /// Gets or sets the Length.
        /// </summary>
        [XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(byte), "7")]
        public byte Length
        {
            get
            {
                return this.lengthField;
            }
            set
            {
                this.lengthField = value;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RequestZoneText"/> class.
        /// </summary>
        /// <param name="messageData">
        /// The messageData.
        /// </param>
        public RequestZoneText(MemoryStream messageData)
            : this()
        {
            var raw = messageData.ToArray();
            this.Zone = Convert.ToUInt16((raw[2] << 8) + raw[1]);
        }
    }
}
