namespace Advanced.Message.Network
{
    using System;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System.IO;

    /// <summary>
    /// Defines the request_SEARCH_FOR_INDEX
    /// </summary>
    [Serializable]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [XmlTypeAttribute(AnonymousType = true)]
    [XmlRootAttribute(Namespace = "", IsNullable = false)]
    public class RequestSearchForIndex
    {
#pragma warning disable
        /// <summary>
        /// Gets or sets the zoneField.
        /// </summary>
        private ushort zoneField;

        /// <summary>
        /// Gets or sets the StartIndex.
        /// </summary>
        private ushort startIndexField;

        /// <summary>
        /// Gets or sets the ConditionByte1.
        /// </summary>
        private byte conditionByte1Field;

        /// <summary>
        /// Gets or sets the ConditionByte2.
        /// </summary>
        private byte conditionByte2Field;

        /// <summary>
        /// Gets or sets the SearchDirection.
        /// </summary>
        private SearchDirection searchDirectionField;

        /// <summary>
        /// Gets or sets the Request_Supplemental.
        /// </summary>
        private byte requestSupplementalField;

        /// <summary>
        /// Gets or sets the ConditionByte3.
        /// </summary>
        private byte conditionByte3Field;

        /// <summary>
        /// Gets or sets the ConditionByte4.
        /// </summary>
        private byte conditionByte4Field;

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
        /// Initializes a new instance of the <see cref="RequestSearchForIndex"/> class.
        /// </summary>
        public RequestSearchForIndex()
            : base()
        {
            this.idField = requestMessageId.request_SEARCH_FOR_INDEX;
            this.parentIdField = ((byte)(229));
            this.lengthField = ((byte)(12));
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
        /// Gets or sets the StartIndex.
        /// </summary>
        [XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 1)]
        public ushort StartIndex
        {
            get
            {
                return this.startIndexField;
            }
            set
            {
                this.startIndexField = value;
            }
        }

        /// <summary>
        /// Gets or sets the ConditionByte1.
        /// </summary>
        [XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 2)]
        public byte ConditionByte1
        {
            get
            {
                return this.conditionByte1Field;
            }
            set
            {
                this.conditionByte1Field = value;
            }
        }

        /// <summary>
        /// Gets or sets the ConditionByte2.
        /// </summary>
        [XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 3)]
        public byte ConditionByte2
        {
            get
            {
                return this.conditionByte2Field;
            }
            set
            {
                this.conditionByte2Field = value;
            }
        }

        /// <summary>
        /// Gets or sets the SearchDirection.
        /// </summary>
        [XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 4)]
        public SearchDirection SearchDirection
        {
            get
            {
                return this.searchDirectionField;
            }
            set
            {
                this.searchDirectionField = value;
            }
        }

        /// <summary>
        /// Gets or sets the RequestSupplemental.
        /// </summary>
        [XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 5)]
        public byte RequestSupplemental
        {
            get
            {
                return this.requestSupplementalField;
            }
            set
            {
                this.requestSupplementalField = value;
            }
        }

        /// <summary>
        /// Gets or sets the ConditionByte3.
        /// </summary>
        [XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 6)]
        public byte ConditionByte3
        {
            get
            {
                return this.conditionByte3Field;
            }
            set
            {
                this.conditionByte3Field = value;
            }
        }

        /// <summary>
        /// Gets or sets the ConditionByte4.
        /// </summary>
        [XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 7)]
        public byte ConditionByte4
        {
            get
            {
                return this.conditionByte4Field;
            }
            set
            {
                this.conditionByte4Field = value;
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
        [System.ComponentModel.DefaultValueAttribute(typeof(byte), "12")]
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
        /// Gets the condition.
        /// </summary>
        public uint Condition
        {
            get
            {
                return this.GetCondition();
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RequestSearchForIndex"/> class.
        /// </summary>
        /// <param name="messageData">
        /// The messageData.
        /// </param>
        public RequestSearchForIndex(MemoryStream messageData)
            : this()
        {
            var raw = messageData.ToArray();
            this.Zone = Convert.ToUInt16((raw[2] << 8) + raw[1]);
            this.StartIndex = Convert.ToUInt16((raw[4] << 8) + raw[3]);
            this.ConditionByte1 = (raw[5]);
            this.ConditionByte2 = (raw[6]);
            this.SearchDirection = (SearchDirection)(raw[7]);
            this.RequestSupplemental = (raw[8]);
            this.ConditionByte3 = (raw[9]);
            this.ConditionByte4 = (raw[10]);           
        }

        /// <summary>
        /// The GetCondition.
        /// </summary>
        /// <returns>
        /// The <see cref="uint"/>.
        /// </returns>
        private uint GetCondition()
        {
            return Convert.ToUInt32((uint)ConditionByte1 + ((uint)ConditionByte2 << 8) + ((uint)ConditionByte3 << 16) + ((uint)ConditionByte4 << 24));
        }
    }
}
