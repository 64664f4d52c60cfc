/*
 * Carries one point's fields as a serializable object, linked to the Point domain type by the
 * DomainObject attribute so TOHelper.GetDomainTypeFromTO can find it. It can be built empty, from
 * a point id alone, or from a DataRow whose named columns are converted one by one into the
 * properties. Most properties store and return their field unchanged, but Description trims its
 * input on set. The five signal, battery and drift readings start at 127 and keep that value until
 * something sets them, so 127 stands for a reading that was not supplied.
 */
using System;
using System.Runtime.Remoting;
using System.Data;
using System.Runtime.Serialization.Formatters.Binary;
using System.Globalization;
using ServiceTool.Domain;

namespace ServiceTool.TransferObjects
{
    /// <summary>
    /// The DomainObject attribute is read without inheritance by GetDomainTypeFromTO, so it must
    /// sit on this class itself for the mapping to Point to be found.
    /// </summary>
    [Serializable]
    [DomainObject(typeof(Point))]
    public class PointTO
    {
        /// <summary>
        /// Starting value for the five sbyte readings; 127 is the largest value an sbyte can hold.
        /// </summary>
        const sbyte INVALID_VALUE = 127;
        private int point_id;
        private int node_id;
        /// <summary>
        /// A ushort holds 0 to 65535; in the DataRow constructor Convert.ToUInt16 throws
        /// OverflowException for a column value outside that range.
        /// </summary>
        private ushort point_index;
        /// <summary>
        /// Exposed through the Node property, not under its own name, so the DataRow constructor
        /// and the name-matching helpers in TOHelper fill it from a column or property called Node.
        /// </summary>
        private ushort network_id;
        private ushort zone;
        private byte measurement;
        private int base_measurement;
        private ushort properties;
        private byte loop;
        private byte address;
        private byte sub_address;
        private byte detector_number;
        private byte visible_state;
        private ushort engineering_value;
        private byte state_category;
        private bool enabled;
        private byte sensitivity_mode;
        private string description;
        /// <summary>
        /// Unlike the other fields, this and the next four start at INVALID_VALUE, so an object
        /// made by either of the first two constructors reports 127 here until it is set.
        /// </summary>
        private sbyte percentage_drift = INVALID_VALUE;
        private sbyte primary_signal_strength = INVALID_VALUE;
        private sbyte backup_signal_strength = INVALID_VALUE;
        private sbyte battery_level = INVALID_VALUE;
        private sbyte battery_efficiency = INVALID_VALUE;
        private string value_string;
        private decimal unitless_value;
        /// <summary>
        /// This flag and the fields below it are not read by the DataRow constructor, so there they
        /// keep their defaults: false, Guid.Empty or 0.
        /// </summary>
        private bool expanded;
        private bool selected;
        private Guid category_id;
        private int handle;
        private int colour;
        private int selection_value;

        public sbyte PrimarySignalStrength
        {
            set
            {
                primary_signal_strength = value;
            }
            get
            {
                return primary_signal_strength;
            }
        }

        public sbyte BackupSignalStrength
        {
            set
            {
                backup_signal_strength = value;
            }
            get
            {
                return backup_signal_strength;
            }
        }

        public sbyte BatteryLevel
        {
            set
            {
                battery_level = value;
            }
            get
            {
                return battery_level;
            }
        }

        public sbyte BatteryEfficiency
        {
            set
            {
                battery_efficiency = value;
            }
            get
            {
                return battery_efficiency;
            }
        }



        public int PointId
        {
            get
            {
                return point_id;
            }
            set
            {
                point_id = value;
            }
        }

        public int NodeId
        {
            set
            {
                node_id = value;
            }

            get
            {
                return node_id;
            }
        }

        public ushort PointIndex
        {
            get
            {
                return point_index;
            }

            set
            {
                point_index = value;
            }
        }

        /// <summary>
        /// Reads and writes network_id; TOHelper pairs properties by name, so a domain property or
        /// column has to be called Node, not NetworkId, to reach this field.
        /// </summary>
        public ushort Node
        {
            get
            {
                return network_id;
            }

            set
            {
                network_id = value;
            }
        }

        public ushort Zone
        {
            get
            {
                return zone;
            }

            set
            {
                zone = value;
            }
        }

        public byte Measurement
        {
            get
            {
                return measurement;
            }

            set
            {
                measurement = value;
            }
        }

        public int BaseMeasurement
        {
            get
            {
                return base_measurement;
            }

            set
            {
                base_measurement = value;
            }
        }

        public ushort Properties
        {
            get
            {
                return properties;
            }

            set
            {
                properties = value;
            }
        }

        public byte Loop
        {
            get
            {
                return loop;
            }

            set
            {
                loop = value;
            }
        }

        public byte Address
        {
            get
            {
                return address;
            }

            set
            {
                address = value;
            }
        }

        public byte SubAddress
        {
            get
            {
                return sub_address;
            }

            set
            {
                sub_address = value;
            }
        }

        public byte DetectorNumber
        {
            get
            {
                return detector_number;
            }

            set
            {
                detector_number = value;
            }
        }

        public byte VisibleState
        {
            get
            {
                return visible_state;
            }

            set
            {
                visible_state = value;
            }
        }

        public ushort EngineeringValue
        {
            get
            {
                return engineering_value;
            }

            set
            {
                engineering_value = value;
            }
        }

        public byte StateCategory
        {
            get
            {
                return state_category;
            }

            set
            {
                state_category = value;
            }
        }

        public bool Enabled
        {
            get
            {
                return enabled;
            }

            set
            {
                enabled = value;
            }
        }

        public byte SensitivityMode
        {
            get
            {
                return sensitivity_mode;
            }

            set
            {
                sensitivity_mode = value;
            }
        }

        /// <summary>
        /// Routes through SetDescription, so the stored text has no leading or trailing white
        /// space; setting null throws NullReferenceException from Trim.
        /// </summary>
        public string Description
        {
            set
            {
                SetDescription(value);
            }

            get
            {
                return description;
            }
        }

        public string ValueString
        {
            get
            {
                return value_string;
            }

            set
            {
                value_string = value;
            }
        }

        public decimal UnitlessValue
        {
            get
            {
                return unitless_value;
            }

            set
            {
                unitless_value = value;
            }
        }

        public sbyte PercentageDrift
        {
            set
            {
                percentage_drift = value;
            }
            get
            {
                return percentage_drift;
            }
        }

        public bool Expanded
        {
            get
            {
                return expanded;
            }
            set
            {
                expanded = value;
            }
        }

        public bool Selected
        {
            get
            {
                return selected;
            }
            set
            {
                selected = value;
            }
        }

        public Guid CategoryId
        {
            get
            {
                return category_id;
            }
            set
            {
                category_id = value;
            }
        }

        public int Handle
        {
            get
            {
                return handle;
            }
            set
            {
                handle = value;
            }
        }

        public int Colour
        {
            get
            {
                return colour;
            }
            set
            {
                colour = value;
            }
        }

        /// <summary>
        /// Trims both ends, for example "  Lobby 2 " is stored as "Lobby 2".
        /// </summary>
        void SetDescription(string value)
        {
            description = value.Trim();
        }

        public int SelectionValue
        {
            get
            {
                return selection_value;
            }
            set
            {
                selection_value = value;
            }
        }

        public PointTO()
        {

        }

        /// <summary>
        /// Sets only point_id; every other field keeps its default, and the five readings stay at
        /// 127.
        /// </summary>
        public PointTO(int point_id)
        {
            this.point_id = point_id;
        }

        /// <summary>
        /// Every column read up to PercentageDrift must exist, or the row indexer throws
        /// ArgumentException. A DBNull in a numeric column makes Convert throw
        /// InvalidCastException, and a value too large for the target type throws
        /// OverflowException. Each value is assigned through its property, so Description is
        /// trimmed here as well.
        /// </summary>
        public PointTO(DataRow row)
        {
            PointId = Convert.ToInt32(row["PointId"]);
            NodeId = Convert.ToInt32(row["NodeId"]);
            PointIndex = Convert.ToUInt16(row["PointIndex"]);
            Node = Convert.ToUInt16(row["Node"]);
            Zone = Convert.ToUInt16(row["Zone"]);
            Loop = Convert.ToByte(row["Loop"]);
            Address = Convert.ToByte(row["Address"]); ;
            SubAddress = Convert.ToByte(row["SubAddress"]); ;
            DetectorNumber = Convert.ToByte(row["DetectorNumber"]);
            BaseMeasurement = Convert.ToInt32(row["BaseMeasurement"]);
            // Convert.ToString turns DBNull into an empty string, so a null description reaches
            // Trim as "" rather than as null.
            Description = Convert.ToString(row["Description"]);
            EngineeringValue = Convert.ToUInt16(row["EngineeringValue"]);
            Measurement = Convert.ToByte(row["Measurement"]);
            Properties = Convert.ToUInt16(row["Properties"]);
            SensitivityMode = Convert.ToByte(row["SensitivityMode"]);
            StateCategory = Convert.ToByte(row["StateCategory"]);
            // The "en" culture uses '.' as the decimal separator, so a string value "12.5" parses
            // as 12.5 whatever the machine's culture is; a column that already holds a decimal is
            // returned unchanged.
            UnitlessValue = Convert.ToDecimal(row["UnitlessValue"], new CultureInfo("en"));
            ValueString = Convert.ToString(row["ValueString"]);
            VisibleState = Convert.ToByte(row["VisibleState"]);
            // Accepts a bool, a number (any nonzero value gives true) or the strings "True" and
            // "False", ignoring case.
            Enabled = Convert.ToBoolean(row["Enabled"]);
            // PercentageDrift is a required column, so this always replaces the starting 127 with
            // the row's value.
            PercentageDrift = Convert.ToSByte(row["PercentageDrift"]);
            // The remaining four readings are optional columns; when a result set lacks one, that
            // property keeps 127.
            if (row.Table.Columns.Contains("PrimarySignalStrength"))
            {
                PrimarySignalStrength = Convert.ToSByte(row["PrimarySignalStrength"]);
            }
            if (row.Table.Columns.Contains("BackupSignalStrength"))
            {
                BackupSignalStrength = Convert.ToSByte(row["BackupSignalStrength"]);
            }
            if (row.Table.Columns.Contains("BatteryLevel"))
            {
                BatteryLevel = Convert.ToSByte(row["BatteryLevel"]);
            }
            if (row.Table.Columns.Contains("BatteryEfficiency"))
            {
                BatteryEfficiency = Convert.ToSByte(row["BatteryEfficiency"]);
            }
        }
    }
}
