using Advanced.Message.BMS;
using System;
using System.IO;

namespace Advanced.Message.Network
{
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false)]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    public class ContainsNewPointAlarm
    {

        private ushort indexField;

        private byte nodeIdField;

        private byte sectorIdField;

        private byte measurementField;

        private ushort propertiesField;

        private byte actionField;

        private ushort zoneField;

        private byte loopField;

        private byte addressField;

        private byte subAddressField;

        private ushort deviceCountField;

        private byte visibleStateField;

        private ushort engineeringValueField;

        private byte stateCategoryField;

        private bool disabledField;

        private byte sensitivityModeField;

        private byte deviceFlagsField;

        private string textField;

        private byte detectorNumberField;

        private byte measurementVariantField;

        private byte alarmVariantField;

        private byte protocolSummaryField;

        private byte reEnableTimeByte1Field;

        private byte reEnableTimeByte2Field;

        private byte reEnableTimeByte3Field;

        private byte reEnableTimeByte4Field;

        private networkMessageId idField;

        private bool idFieldSpecified;

        private byte parentIdField;

        private byte lengthField;

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 0)]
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

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 1)]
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

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 2)]
        public byte SectorId
        {
            get
            {
                return this.sectorIdField;
            }
            set
            {
                this.sectorIdField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 3)]
        public byte Measurement
        {
            get
            {
                return this.measurementField;
            }
            set
            {
                this.measurementField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 4)]
        public ushort Properties
        {
            get
            {
                return this.propertiesField;
            }
            set
            {
                this.propertiesField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 5)]
        public byte Action
        {
            get
            {
                return this.actionField;
            }
            set
            {
                this.actionField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 6)]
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

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 7)]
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

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 8)]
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

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 9)]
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

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 10)]
        public ushort DeviceCount
        {
            get
            {
                return this.deviceCountField;
            }
            set
            {
                this.deviceCountField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 11)]
        public byte VisibleState
        {
            get
            {
                return this.visibleStateField;
            }
            set
            {
                this.visibleStateField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 12)]
        public ushort EngineeringValue
        {
            get
            {
                return this.engineeringValueField;
            }
            set
            {
                this.engineeringValueField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 13)]
        public byte StateCategory
        {
            get
            {
                return this.stateCategoryField;
            }
            set
            {
                this.stateCategoryField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 14)]
        public bool Disabled
        {
            get
            {
                return this.disabledField;
            }
            set
            {
                this.disabledField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 15)]
        public byte SensitivityMode
        {
            get
            {
                return this.sensitivityModeField;
            }
            set
            {
                this.sensitivityModeField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 16)]
        public byte DeviceFlags
        {
            get
            {
                return this.deviceFlagsField;
            }
            set
            {
                this.deviceFlagsField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 17)]
        public string Text
        {
            get
            {
                return this.textField;
            }
            set
            {
                this.textField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 18)]
        public byte DetectorNumber
        {
            get
            {
                return this.detectorNumberField;
            }
            set
            {
                this.detectorNumberField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 19)]
        public byte MeasurementVariant
        {
            get
            {
                return this.measurementVariantField;
            }
            set
            {
                this.measurementVariantField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 20)]
        public byte AlarmVariant
        {
            get
            {
                return this.alarmVariantField;
            }
            set
            {
                this.alarmVariantField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 21)]
        public byte ProtocolSummary
        {
            get
            {
                return this.protocolSummaryField;
            }
            set
            {
                this.protocolSummaryField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 22)]
        public byte ReEnableTimeByte1
        {
            get
            {
                return this.reEnableTimeByte1Field;
            }
            set
            {
                this.reEnableTimeByte1Field = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 23)]
        public byte ReEnableTimeByte2
        {
            get
            {
                return this.reEnableTimeByte2Field;
            }
            set
            {
                this.reEnableTimeByte2Field = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 24)]
        public byte ReEnableTimeByte3
        {
            get
            {
                return this.reEnableTimeByte3Field;
            }
            set
            {
                this.reEnableTimeByte3Field = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 25)]
        public byte ReEnableTimeByte4
        {
            get
            {
                return this.reEnableTimeByte4Field;
            }
            set
            {
                this.reEnableTimeByte4Field = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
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

        [System.Xml.Serialization.XmlIgnoreAttribute()]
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

        [System.Xml.Serialization.XmlAttributeAttribute()]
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

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(byte), "58")]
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

        public ContainsNewPointAlarm()
        {
            this.idField = networkMessageId.contains_NEW_POINT_ALARM;
            this.parentIdField = ((byte)(0));
            this.lengthField = ((byte)(58));
        }

        public System.IO.MemoryStream PrepareToSend()
        {
            MemoryStream message = new MemoryStream();
            int n;

            message.WriteByte(Convert.ToByte(Id));
            message.WriteByte(Length);

            message.WriteByte(Convert.ToByte(Index & 0xFF));
            message.WriteByte(Convert.ToByte((Index & 0xFF00) >> 8));
            message.WriteByte(NodeId);
            message.WriteByte(SectorId);
            message.WriteByte(Measurement);
            message.WriteByte(Convert.ToByte(Properties & 0xFF));
            message.WriteByte(Convert.ToByte((Properties & 0xFF00) >> 8));
            message.WriteByte(Action);
            message.WriteByte(Convert.ToByte(Zone & 0xFF));
            message.WriteByte(Convert.ToByte((Zone & 0xFF00) >> 8));
            message.WriteByte(Loop);
            message.WriteByte(Address);
            message.WriteByte(SubAddress);
            message.WriteByte(Convert.ToByte(DeviceCount & 0xff));
            message.WriteByte(Convert.ToByte((DeviceCount & 0xff00) >> 8));
            message.WriteByte(VisibleState);
            message.WriteByte(Convert.ToByte(EngineeringValue & 0xFF));
            message.WriteByte(Convert.ToByte((EngineeringValue & 0xFF00) >> 8));
            message.WriteByte(StateCategory);
            message.WriteByte(Convert.ToByte(Disabled));
            message.WriteByte(SensitivityMode);

            message.WriteByte(DeviceFlags);

            for (n = 0; n < 26; n++)
            {
                if (Text != null && n < Text.Length)
                {
                    message.WriteByte(Convert.ToByte(Text[n]));
                }
                else
                {
                    message.WriteByte(0);
                }
            }

            message.WriteByte(DetectorNumber);
            message.WriteByte(MeasurementVariant);
            message.WriteByte(AlarmVariant);
            message.WriteByte(ProtocolSummary);
            message.WriteByte(ReEnableTimeByte1);
            message.WriteByte(ReEnableTimeByte2);
            message.WriteByte(ReEnableTimeByte3);
            message.WriteByte(ReEnableTimeByte4);

            return message;

        }

    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false)]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    public class ContainsNoMoreMessages
    {

        private networkMessageId idField;

        private bool idFieldSpecified;

        [System.Xml.Serialization.XmlAttributeAttribute()]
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

        [System.Xml.Serialization.XmlIgnoreAttribute()]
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
        public ContainsNoMoreMessages()
        {
            this.idField = networkMessageId.contains_NO_MORE_MESSAGES;
        }

        public System.IO.MemoryStream PrepareToSend()
        {
            MemoryStream message = new MemoryStream();

            message.WriteByte(Convert.ToByte(Id));

            return message;
        }

    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false)]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    public class ContainsRequest
    {

        private object itemField;

        private ContainsNoMoreMessages containsNoMoreMessagesField;

        private networkMessageId idField;

        private byte parentIdField;

        private byte lengthField;

        [System.Xml.Serialization.XmlElementAttribute("RequestPointCvByAddress", typeof(RequestPointCvByAddress), Order = 0)]
        [System.Xml.Serialization.XmlElementAttribute("RequestPointCvByIndex", typeof(RequestPointCvByIndex), Order = 0)]
        [System.Xml.Serialization.XmlElementAttribute("RequestSearchForIndex", typeof(RequestSearchForIndex), Order = 0)]
        [System.Xml.Serialization.XmlElementAttribute("RequestZoneText", typeof(RequestZoneText), Order = 0)]
        public object Item
        {
            get
            {
                return this.itemField;
            }
            set
            {
                this.itemField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order = 1)]
        public ContainsNoMoreMessages ContainsNoMoreMessages
        {
            get
            {
                return this.containsNoMoreMessagesField;
            }
            set
            {
                this.containsNoMoreMessagesField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(networkMessageId.contains_REQUEST)]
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

        [System.Xml.Serialization.XmlAttributeAttribute()]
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

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(byte), "0")]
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

        public ContainsRequest()
        {
            this.idField = networkMessageId.contains_REQUEST;
            this.parentIdField = ((byte)(0));
            this.lengthField = ((byte)(0));
        }
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false)]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    public class NetworkMessage
    {

        private object itemField;

        [System.Xml.Serialization.XmlElementAttribute("ContainsAnswerToSearchIndex", typeof(ContainsAnswerToSearchIndex), Order = 0)]
        [System.Xml.Serialization.XmlElementAttribute("ContainsRequest", typeof(ContainsRequest), Order = 0)]
        [System.Xml.Serialization.XmlElementAttribute("ContainsZoneState", typeof(ContainsZoneState), Order = 0)]
        [System.Xml.Serialization.XmlElementAttribute("ContainsZoneText", typeof(ContainsZoneText), Order = 0)]
        public object Item
        {
            get
            {
                return this.itemField;
            }
            set
            {
                this.itemField = value;
            }
        }

        public byte MyLength
        {
            get
            {
                return GetMyLength();
            }
        }

        public MemoryStream ToMemoryStream()
        {
            return (MemoryStream)this.Item.GetType().GetMethod("PrepareToSend").Invoke(this.Item, null);
        }
        private byte GetMyLength()
        {
            byte length;
            Type type = this.Item.GetType();
            try
            {

                length = (byte)type.GetProperty("Length").GetValue(this.Item, null);

            }
            catch
            {
                length = 0;
            }
            return length;
        }

    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false)]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    public class NetworkMessages
    {
        private NetworkMessage[] itemsField;
        [System.Xml.Serialization.XmlElementAttribute("NetworkMessage", Order = 0)]
        public NetworkMessage[] Items
        {
            get
            {
                return this.itemsField;
            }
            set
            {
                this.itemsField = value;
            }
        }
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false)]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    public class NetworkFrame
    {

        private byte sONField;

        private frameType frameTypeField;

        private byte destinationAddressField;

        private byte thisStationField;

        private byte sequenceNumberField;

        private byte domainField;

        private byte sectorIdField;

        private byte nodeIdField;

        private byte transmitSequenceNumberField;

        private NetworkMessages[] itemsField;

        private ushort crcField;

        private byte eOQField;
        public NetworkFrame()
        {
            this.sONField = 0xfb;
            this.domainField = 0x14;
            this.eOQField = 253;
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 0)]
        public byte SON
        {
            get
            {
                return this.sONField;
            }
            set
            {
                this.sONField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 1)]
        public frameType FrameType
        {
            get
            {
                return this.frameTypeField;
            }
            set
            {
                this.frameTypeField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 2)]
        public byte DestinationAddress
        {
            get
            {
                return this.destinationAddressField;
            }
            set
            {
                this.destinationAddressField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 3)]
        public byte ThisStation
        {
            get
            {
                return this.thisStationField;
            }
            set
            {
                this.thisStationField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 4)]
        public byte SequenceNumber
        {
            get
            {
                return this.sequenceNumberField;
            }
            set
            {
                this.sequenceNumberField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 5)]
        public byte Domain
        {
            get
            {
                return this.domainField;
            }
            set
            {
                this.domainField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 6)]
        public byte SectorId
        {
            get
            {
                return this.sectorIdField;
            }
            set
            {
                this.sectorIdField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 7)]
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

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 8)]
        public byte TransmitSequenceNumber
        {
            get
            {
                return this.transmitSequenceNumberField;
            }
            set
            {
                this.transmitSequenceNumberField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("NetworkMessages", Order = 9)]
        public NetworkMessages[] Items
        {
            get
            {
                return this.itemsField;
            }
            set
            {
                this.itemsField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 10)]
        public ushort Crc
        {
            get
            {
                return this.crcField;
            }
            set
            {
                this.crcField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 11)]
        public byte EOQ
        {
            get
            {
                return this.eOQField;
            }
            set
            {
                this.eOQField = value;
            }
        }

        public MemoryStream ToMemoryStream()
        {
            MemoryStream frame = new MemoryStream();

            frame.WriteByte(Convert.ToByte(FrameType));
            frame.WriteByte(DestinationAddress);
            frame.WriteByte(ThisStation);
            frame.WriteByte(SequenceNumber);
            frame.WriteByte(Domain);
            frame.WriteByte(SectorId);
            frame.WriteByte(NodeId);
            frame.WriteByte(TransmitSequenceNumber);
            if (this.Items != null)
            {
                foreach (NetworkMessages tx_group in this.Items)
                {
                    foreach (NetworkMessage tx_message in tx_group.Items)
                    {
                        MemoryStream message = tx_message.ToMemoryStream();
                        frame.Write(message.GetBuffer(), 0, (int)message.Length);

                    }
                }
            }

            return frame;

        }
    }

}
