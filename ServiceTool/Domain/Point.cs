/*
 * Models one point, built either empty or from a BmsPointCv message whose fields it copies and
 * normalises. The message constructor sets an out-of-range detector number to 0, trims the
 * description and takes the first number in the value string as UnitlessValue. The drift, signal
 * strength and battery fields start at the sentinel 127 and hold real readings only once they are
 * set. The static helpers let callers test for that sentinel and read the drift range. ToArray
 * flattens the first 23 mapped columns into an object array in column order.
 */
using System;

using ServiceTool.DataAccess;
using ServiceTool.Domain;
using Advanced.Message.BMS;
using System.Data;
using System.Text.RegularExpressions;

namespace ServiceTool.Domain
{
    [DBTable("Points", "dbo")]
    public class Point
    {
        /// <summary>
        /// 127 is sbyte.MaxValue and lies outside the -100 to 100 drift range, so it can never be
        /// mistaken for a real drift reading.
        /// </summary>
        public const sbyte INVALID_DRIFT_VALUE = 127;
        private const sbyte MINIMUM_DRIFT_VALUE = -100;
        private const sbyte MAXIMUM_DRIFT_VALUE = 100;
        /// <summary>
        /// This is the same sentinel as the drift one, used for the signal strength and battery
        /// fields, which start at it.
        /// </summary>
        public const sbyte INVALID_VALUE = 127;

        public enum PointAddresses
        {
            InternalLoopDrivers = 12,
            InternalControlPanel = 13,
            FrontPanelControls = 15
        }

        public Point()
        {
            selected = false;
            category_id = Guid.Empty;            
        }
        /// <summary>
        /// Fields the message doesn't supply (PointId, NodeId, BaseMeasurement, Handle, Colour)
        /// keep their defaults, and the drift, signal and battery fields keep the 127 sentinel.
        /// </summary>
        public Point(BmsPointCv bms_point_cv)
        {
            selected = false;
            category_id = Guid.Empty;            
            point_index = bms_point_cv.PointIndex;
            // Convert.ToByte raises an exception for a network id outside 0 to 255 instead of
            // truncating it, which aborts construction.
            network_id = Convert.ToByte(bms_point_cv.NetworkId);
            zone = bms_point_cv.Zone;
            loop = bms_point_cv.Loop;
            address = bms_point_cv.Address;
            sub_address = bms_point_cv.SubAddress;
            detector_number = bms_point_cv.DetectorNumber;

            // The type is fully qualified because inside Point the bare name DetectorNumber
            // resolves to the byte property of that name, which has no GetMin or GetMax.
            if ((detector_number < ServiceTool.Domain.DetectorNumber.GetMin()) || (detector_number > ServiceTool.Domain.DetectorNumber.GetMax()))
            {
                // An out-of-range detector number is stored as 0 rather than rejected.
                detector_number = 0;
            }

            // The field is trimmed here directly, since this assignment doesn't go through the
            // Description setter.
            description = bms_point_cv.Description.Trim();
            measurement = bms_point_cv.Measurement;
            properties = bms_point_cv.Properties;
            visible_state = bms_point_cv.VisibleState;
            engineering_value = bms_point_cv.EngineeringValue;
            state_category = bms_point_cv.StateCategory;
            // The message carries a Disabled flag, so it is inverted to fill Enabled.
            enabled = !bms_point_cv.Disabled;
            sensitivity_mode = bms_point_cv.SensitivityMode;
            value_string = bms_point_cv.ValueString;

            string unitless_string;
            // This matches digits with an optional decimal point and fraction, or a bare fraction
            // such as .5; only the first match is used.
            string pattern = @"(\d+\.?\d*|\.\d+)";

            MatchCollection matched = Regex.Matches(value_string, pattern);
            
            // With no digits in the value string, UnitlessValue keeps its default of 0.
            if (matched.Count > 0)
            {
                // A match like ".5" taken from ".5 V" gets a 0 prepended to become "0.5", while
                // "12.5 %" gives "12.5" unchanged.
                if (matched[0].Value[0] == '.')
                {
                    unitless_string = "0";
                    unitless_string += matched[0].Value;
                }
                else
                {
                    unitless_string = matched[0].Value;
                }
                // The en culture fixes '.' as the decimal separator, so "12.5" parses as 12.5
                // whatever the machine's regional settings are.
                unitless_value = Convert.ToDecimal(unitless_string, new System.Globalization.CultureInfo("en"));
            }
        }


        #region Properties

        /// <summary>
        /// network_id backs the Node property and column. description is stored trimmed when it is
        /// set through the Description setter or the message constructor.
        /// </summary>
        private int point_id;
        private int node_id;
        private ushort point_index;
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
        private string value_string;
        private bool selected;
        private Guid category_id;
        private int handle;
        private int colour;
        private decimal unitless_value;
        /// <summary>
        /// These five sbyte readings start at the 127 sentinel, so an unset reading can be told
        /// apart from a real 0.
        /// </summary>
        private sbyte percentage_drift = INVALID_DRIFT_VALUE;
        private sbyte primary_signal_strength = INVALID_VALUE;
        private sbyte backup_signal_strength = INVALID_VALUE;
        private sbyte battery_level = INVALID_VALUE;
        private sbyte battery_efficiency = INVALID_VALUE;

        /// <summary>
        /// The final integer argument of these DBColumn attributes counts 0 to 28 down the
        /// properties, and ToArray follows the same order for 0 to 22.
        /// </summary>
        [DBColumn("PointId", SqlDbType.Int, true, true, false, 0)]
        public int PointId
        {
            get { return point_id; }
            set { point_id = value; }
        }
        [DBColumn("NodeId", SqlDbType.Int, true, 1)]
        public int NodeId
        {
            get { return node_id; }
            set { node_id = value; }
        }
        [DBColumn("PointIndex", SqlDbType.Int, true, 2)]
        public ushort PointIndex
        {
            get { return point_index; }
            set { point_index = value; }
        }
        /// <summary>
        /// The column and property are named Node but read and write network_id, which the message
        /// constructor fills from NetworkId.
        /// </summary>
        [DBColumn("Node", SqlDbType.Int, true, 3)]
        public ushort Node
        {
            get { return network_id; }
            set { network_id = value; }
        }
        [DBColumn("Zone", SqlDbType.Int, true, 4)]
        public ushort Zone
        {
            get { return zone; }
            set { zone = value; }
        }
        [DBColumn("Measurement", SqlDbType.Int, true, 5)]
        public byte Measurement
        {
            get { return measurement; }
            set { measurement = value; }
        }
        [DBColumn("BaseMeasurement", SqlDbType.Int, true, 6)]
        public int BaseMeasurement
        {
            get { return base_measurement; }
            set { base_measurement = value; }
        }
        [DBColumn("Properties", SqlDbType.Int, true, 7)]
        public ushort Properties
        {
            get { return properties; }
            set { properties = value; }
        }
        [DBColumn("Loop", SqlDbType.Int, true, 8)]
        public byte Loop
        {
            get { return loop; }
            set { loop = value; }
        }
        [DBColumn("Address", SqlDbType.Int, true, 9)]
        public byte Address
        {
            get { return address; }
            set { address = value; }
        }
        [DBColumn("SubAddress", SqlDbType.Int, true, 10)]
        public byte SubAddress
        {
            get { return sub_address; }
            set { sub_address = value; }
        }
        [DBColumn("VisibleState", SqlDbType.Int, true, 11)]
        public byte VisibleState
        {
            get { return visible_state; }
            set { visible_state = value; }
        }
        [DBColumn("EngineeringValue", SqlDbType.Int, true, 12)]
        public ushort EngineeringValue
        {
            get { return engineering_value; }
            set { engineering_value = value; }
        }
        [DBColumn("StateCategory", SqlDbType.Int, true, 13)]
        public byte StateCategory
        {
            get { return state_category; }
            set { state_category = value; }
        }
        [DBColumn("Enabled", SqlDbType.Bit, true, 14)]
        public bool Enabled
        {
            get { return enabled; }
            set { enabled = value; }
        }
        [DBColumn("SensitivityMode", SqlDbType.Int, true, 15)]
        public byte SensitivityMode
        {
            get { return sensitivity_mode; }
            set { sensitivity_mode = value; }
        }
        [DBColumn("Description", SqlDbType.NText, true, 16)]
        public string Description
        {
            get { return description; }
            set
            {
                // Every assignment goes through SetDescription, so surrounding whitespace is
                // stripped on the way in.
                SetDescription(value);                
            }
        }
        [DBColumn("ValueString", SqlDbType.NText, true, 17)]
        public string ValueString
        {
            get { return value_string; }
            set { value_string = value; }
        }
        [DBColumn("Selected", SqlDbType.Bit, true, 18)]
        public bool Selected
        {
            get { return selected; }
            set { selected = value; }
        }
        [DBColumn("CategoryId", SqlDbType.UniqueIdentifier, true, 19)]
        public Guid CategoryId
        {
            get { return category_id; }
            set { category_id = value; }
        }
        [DBColumn("Handle", SqlDbType.Int, true, 20)]
        public int Handle
        {
            get { return handle; }
            set { handle = value; }
        }
        [DBColumn("Colour", SqlDbType.Int, true, 21)]
        public int Colour
        {
            get { return colour; }
            set { colour = value; }
        }
        /// <summary>
        /// The message constructor fills this from the first number in ValueString; setting
        /// ValueString later does not recompute it.
        /// </summary>
        [DBColumn("UnitlessValue", SqlDbType.Decimal, true, 22)]
        public decimal UnitlessValue
        {
            get { return unitless_value; }
            set { unitless_value = value; }
        }
        /// <summary>
        /// The setter does no range check; comparing against the sentinel and the -100 to 100 range
        /// is left to callers through the static helpers.
        /// </summary>
        [DBColumn("PercentageDrift", SqlDbType.Int, true, 23)]
        public sbyte PercentageDrift
        {
            get { return percentage_drift; }
            set { percentage_drift = value; }
        }
        [DBColumn("DetectorNumber", SqlDbType.Int, true, 24)]
        public byte DetectorNumber
        {
            get { return detector_number; }
            set { detector_number = value; }
        }
        [DBColumn("PrimarySignalStrength", SqlDbType.Int, true, 25)]
        public sbyte PrimarySignalStrength
        {
            get { return primary_signal_strength; }
            set { primary_signal_strength = value; }
        }
        [DBColumn("BackupSignalStrength", SqlDbType.Int, true, 26)]
        public sbyte BackupSignalStrength
        {
            get { return backup_signal_strength; }
            set { backup_signal_strength = value; }
        }
        [DBColumn("BatteryLevel", SqlDbType.Int, true, 27)]
        public sbyte BatteryLevel
        {
            get { return battery_level; }
            set { battery_level = value; }
        }
        [DBColumn("BatteryEfficiency", SqlDbType.Int, true, 28)]
        public sbyte BatteryEfficiency
        {
            get { return battery_efficiency; }
            set { battery_efficiency = value; }
        }

        #endregion Properties

        #region Methods

        private void SetDescription(string value)
        {
            description = value.Trim(); // Tidy up the point text
        }

        public static bool IsInvalidDriftValue(sbyte drift_value)
        {
            return (drift_value == INVALID_DRIFT_VALUE);
        }

        /// <summary>
        /// Widens the sbyte constant -100 to int.
        /// </summary>
        public static int GetMinPercentageDrift()
        {
            return MINIMUM_DRIFT_VALUE;
        }
        public static int GetMaxPercentageDrift()
        {
            return MAXIMUM_DRIFT_VALUE;
        }

        /// <summary>
        /// Tests for the shared 127 sentinel used by the signal strength and battery readings.
        /// </summary>
        public static bool IsInvalidValue(sbyte value)
        {
            return value == INVALID_VALUE;
        }

        /// <summary>
        /// Returns 23 values, PointId through UnitlessValue, in DBColumn index order 0 to 22.
        /// PercentageDrift, DetectorNumber and the signal and battery readings are not included.
        /// Reordering this list changes what any consumer that reads values by position sees.
        /// </summary>
        public object[] ToArray()
        {
            return new object[]{
                PointId, NodeId, PointIndex, Node, Zone, Measurement,
                    BaseMeasurement, Properties, Loop, Address, SubAddress,
                    VisibleState, EngineeringValue, StateCategory, Enabled,
                    SensitivityMode, Description, ValueString, Selected, CategoryId,
                    Handle, Colour, UnitlessValue };
        }
        #endregion Methods
    }
}
