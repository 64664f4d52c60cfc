namespace Advanced.Message.Network
{
    using System;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Xml.Serialization;

    /// <summary>
    /// Defines the request_POINT_DISENABLE_BY_INDEX.
    /// </summary>
    [Serializable]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [XmlTypeAttribute(AnonymousType = true)]
    [XmlRootAttribute(Namespace = "", IsNullable = false)]
    public class RequestPointDisenableByIndex
    {
#pragma warning disable
        /// <summary>
        /// Gets or sets the ZoneField.
        /// </summary>
        private ushort zoneField;

        /// <summary>
        /// Gets or sets the Index.
        /// </summary>
        private ushort indexField;

        /// <summary>
        /// Gets or sets the Disenable.
        /// </summary>
        private EnableDisable disenableField;

        /// <summary>
        /// Gets or sets a value indicating whether the Timed.
        /// </summary>
        private bool timedField;

        /// <summary>
        /// Gets or sets the EndTime.
        /// </summary>
        private ushort endTimeField;

        /// <summary>
        /// Gets or sets the Id.
        /// </summary>
        private requestMessageId idField;

        /// <summary>
        /// Gets or sets value indicating whether the Id field is specified.
        /// </summary>
        private bool idFieldSpecified;

        /// <summary>
        /// Gets or sets the parentId.
        /// </summary>
        private byte parentIdField;

        /// <summary>
        /// Gets or sets the Length.
        /// </summary>
        private byte lengthField;
#pragma warning restore
        /// <summary>
        /// Initializes a new instance of the <see cref="RequestPointDisenableByIndex"/> class.
        /// </summary>
        public RequestPointDisenableByIndex()
            : base()
        {
            this.idField = requestMessageId.request_POINT_DISENABLE_BY_INDEX;
            this.parentIdField = ((byte)(229));
            this.lengthField = ((byte)(10));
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
        /// Gets or sets the Disenable.
        /// </summary>
        [XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 2)]
        public EnableDisable Disenable
        {
            get
            {
                return this.disenableField;
            }
            set
            {
                this.disenableField = value;
            }
        }

        /// <summary>
        /// Gets or sets the Timed.
        /// </summary>
        [XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 3)]
        public bool Timed
        {
            get
            {
                return this.timedField;
            }
            set
            {
                this.timedField = value;
            }
        }

        /// <summary>
        /// Gets or sets the EndTime.
        /// </summary>
        [XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 4)]
        public ushort EndTime
        {
            get
            {
                return this.endTimeField;
            }
            set
            {
                this.endTimeField = value;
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
        [System.ComponentModel.DefaultValueAttribute(typeof(byte), "10")]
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
    }
}
