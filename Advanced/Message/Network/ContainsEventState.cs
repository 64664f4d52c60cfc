namespace Advanced.Message.Network
{
    using System;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System.IO;

    /// <summary>
    /// Defines the contains_EVENT_STATE.
    /// </summary>
    [Serializable]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [XmlTypeAttribute(AnonymousType = true)]
    [XmlRootAttribute(Namespace = "", IsNullable = false)]
    public class ContainsEventState
    {
#pragma warning disable
        /// <summary>
        /// Gets or sets the Node.
        /// </summary>
        private byte nodeField;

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
        private byte stateField;

        /// <summary>
        /// Gets or sets the Reserved.
        /// </summary>
        private byte reservedField;

        /// <summary>
        /// Gets or sets the Id.
        /// </summary>
        private networkMessageId idField;

        /// <summary>
        /// Gets or sets a value indicating whether the id field is specified.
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
        /// Initializes a new instance of the <see cref="ContainsEventState"/> class.
        /// </summary>
        public ContainsEventState()
            : base()
        {
            this.reservedField = 0;
            this.idField = networkMessageId.contains_EVENT_STATE;
            this.parentIdField = ((byte)(0));
            this.lengthField = ((byte)(8));
        }

        /// <summary>
        /// Gets or sets the Node.
        /// </summary>
        [XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 0)]
        public byte Node
        {
            get
            {
                return this.nodeField;
            }
            set
            {
                this.nodeField = value;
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
        public byte State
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
        /// Gets or sets the Reserved.
        /// </summary>
        [XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 5)]
        public byte Reserved
        {
            get
            {
                return this.reservedField;
            }
            set
            {
                this.reservedField = value;
            }
        }

        /// <summary>
        /// Gets or sets the Id.
        /// </summary>
        [XmlAttributeAttribute()]
        public networkMessageId Id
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
        [System.ComponentModel.DefaultValueAttribute(typeof(byte), "0")]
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
        [System.ComponentModel.DefaultValueAttribute(typeof(byte), "8")]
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
        /// Prepares a message to be sent.
        /// </summary>
        /// <returns>
        /// The MemoryStream.
        /// </returns>
        public MemoryStream PrepareToSend()
        {
 
            Console.WriteLine("ContainsEventState.PrepareToSend"); 
            var raw = new MemoryStream();
            raw.WriteByte(System.Convert.ToByte(this.Id));
            raw.WriteByte(this.Length);
            raw.WriteByte(System.Convert.ToByte(this.Node));
            raw.WriteByte(System.Convert.ToByte(this.Loop));
            raw.WriteByte(System.Convert.ToByte(this.Address));
            raw.WriteByte(System.Convert.ToByte(this.SubAddress + 1)); // sub addressing numbers from one for this message
            raw.WriteByte(System.Convert.ToByte(this.State));
            raw.WriteByte(System.Convert.ToByte(this.Reserved));
            return raw;
        }

    }
}
