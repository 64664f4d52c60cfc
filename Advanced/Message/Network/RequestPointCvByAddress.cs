namespace Advanced.Message.Network
{
    using System;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Xml.Serialization;

    /// <summary>
    /// Defines the request_POINT_CV_BY_ADDRESS.
    /// </summary>
    [Serializable]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [XmlTypeAttribute(AnonymousType = true)]
    [XmlRootAttribute(Namespace = "", IsNullable = false)]
    public class RequestPointCvByAddress
    {
#pragma warning disable
        /// <summary>
        /// Gets or sets the NodeId.
        /// </summary>
        private byte nodeIdField;

        /// <summary>
        /// Gets or sets the Loop.
        /// </summary>
        private byte loopField;

        /// <summary>
        /// Gets or sets the Address.
        /// </summary>
        private byte addressField;

        /// <summary>
        /// Gets or sets the SubAddress.
        /// </summary>
        private byte subAddressField;

        /// <summary>
        /// Gets or sets the State.
        /// </summary>
        private ushort stateField;

        /// <summary>
        /// Gets or sets the TextMode.
        /// </summary>
        private pointTextMode textModeField;

        /// <summary>
        /// Gets or sets the Id.
        /// </summary>
        private requestMessageId idField;

        /// <summary>
        /// Gets or sets a value indicating id the Id ids specified.
        /// </summary>
        private bool idFieldSpecified;

        /// <summary>
        /// Gets or sets the ParentId.
        /// </summary>
        private byte parentIdField;

        /// <summary>
        /// Gets or sets the length.
        /// </summary>
        private byte lengthField;
#pragma warning restore
        /// <summary>
        /// Initializes a new instance of the <see cref="RequestPointCvByAddress"/> class.
        /// </summary>
        public RequestPointCvByAddress()
            : base()
        {
            this.idField = requestMessageId.request_POINT_CV_BY_ADDRESS;
            this.parentIdField = ((byte)(229));
            this.lengthField = ((byte)(9));
        }

        /// <summary>
        /// Gets or sets the NodeId.
        /// </summary>
        [XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 0)]
        public byte NodeId
        {
            get
            {
                return this.nodeIdField;
            }
            set
            {
                this.nodeIdField = value;
            }
        }

        /// <summary>
        /// Gets or sets the Loop.
        /// </summary>
        [XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 1)]
        public byte Loop
        {
            get
            {
                return this.loopField;
            }
            set
            {
                this.loopField = value;
            }
        }

        /// <summary>
        /// Gets or sets the Address.
        /// </summary>
        [XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 2)]
        public byte Address
        {
            get
            {
                return this.addressField;
            }
            set
            {
                this.addressField = value;
            }
        }

        /// <summary>
        /// Gets or sets the SubAddress.
        /// </summary>
        [XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 3)]
        public byte SubAddress
        {
            get
            {
                return this.subAddressField;
            }
            set
            {
                this.subAddressField = value;
            }
        }

        /// <summary>
        /// Gets or sets the State.
        /// </summary>
        [XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 4)]
        public ushort State
        {
            get
            {
                return this.stateField;
            }
            set
            {
                this.stateField = value;
            }
        }

        /// <summary>
        /// Gets or sets the TextMode.
        /// </summary>
        [XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 5)]
        public pointTextMode TextMode
        {
            get
            {
                return this.textModeField;
            }
            set
            {
                this.textModeField = value;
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
        [System.ComponentModel.DefaultValueAttribute(typeof(byte), "9")]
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
