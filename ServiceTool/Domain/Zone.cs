/*
 * Maps a Zones row with its site, node and network ids, a zone number, text and an Expanded flag.
 * It also defines the valid zone number range and a 32 character text limit. The ZoneCondition
 * enum defines single-bit conditions and masks combined from them. The static GetMin, GetMax and
 * GetInitialValue expose the range, with 1 as the initial value.
 */
using System;

using ServiceTool.DataAccess;
using System.Data;

namespace ServiceTool.Domain
{
    [DBTable("Zones", "dbo")]
    public class Zone
    {
        public const Byte MaximumTextCharacters = 32;
        public const int MINIMUM_ZONE_NUMBER = 1;
        /// <summary>
        /// 2000 fits comfortably in the UInt16 used for Number, whose ceiling is 65535.
        /// </summary>
        public const int MAXIMUM_ZONE_NUMBER = 2000;        

        /// <summary>
        /// Without a Flags attribute, ToString prints a combined value as a number rather than as a
        /// list of names.
        /// </summary>
        public enum ZoneCondition
        {
            FireCondition = 1 << 0,                
            DKFireCondition = 1 << 1,      
            PlantAlarmCondition = 1 << 2,
            PreAlarmCondition = 1 << 3,
            FaultCondition = 1 << 4,
            CategoryAFireCondition = 1 << 8,
            CategoryBFireCondition = 1 << 9,
            TestAlarmCondition = 1 << 11,
            /// <summary>
            /// This masks bits 2, 3 and 11, so 4 + 8 + 2048 = 2060; test it with (condition &amp;
            /// mask) != 0, because an equality test would need all three bits set.
            /// </summary>
            AnyENAlarmCondition = 1 << 2 | 1 << 3 | 1 << 11,
            /// <summary>
            /// This refers to WithEnabledInput declared below, which enums allow. The value is 32 |
            /// 8192 = 8224, which also covers the bit of InputDisablementCondition.
            /// </summary>
            WithAnyInputsCondition = 1 << 5 | WithEnabledInput,
            WithEnabledInput = 1 << 13,
            /// <summary>
            /// This follows the same pattern as the inputs mask: 64 | 16384 = 16448.
            /// </summary>
            WithAnyOutputsCondition = 1 << 6 | WithEnabledOutput,
            WithEnabledOutput = 1 << 14,
            InputDisablementCondition = 1 << 5,
            OutputDisablementCondition = 1 << 6,
            /// <summary>
            /// 32 | 64 = 96.
            /// </summary>
            AnyDisablementCondition = InputDisablementCondition | OutputDisablementCondition,
            UnacknowledgedCondition = 1 << 10,
            SupervisoryCondition = 1 << 16,
            ViewablePanelPointCondition = 1 << 17,
            WarningCondition = 1 << 18
        }
         
        public Zone()
        {            
            expanded = false;
        }

        #region Properties

        private int zone_id;
        private int site_id;
        private int node_id;
        private int network_id;
        private UInt16 zone_number;
        private string zone_text;
        private bool expanded;        

        [DBColumn("ZoneId", SqlDbType.Int, true, true, false)]
        public int ZoneId
        {
            get { return zone_id; }
            set { zone_id = value; }
        }
        [DBColumn("SiteId", SqlDbType.Int, true)]
        public int SiteId
        {
            get { return site_id; }
            set { site_id = value; }
        }
        [DBColumn("NodeId", SqlDbType.Int, true)]
        public int NodeId
        {
            get { return node_id; }
            set { node_id = value; }
        }
        [DBColumn("NetworkId", SqlDbType.Int, true)]
        public int NetworkId
        {
            get { return network_id; }
            set { network_id = value; }
        }
        [DBColumn("Number", SqlDbType.Int, true)]
        public UInt16 Number
        {
            get { return zone_number; }
            set { zone_number = value; }
        }
        [DBColumn("Text", SqlDbType.NText, true)]
        public string Text
        {
            get { return zone_text; }
            set { zone_text = value; }
        }
        [DBColumn("Expanded", SqlDbType.Bit, true)]
        public bool Expanded
        {
            get { return expanded; }
            set { expanded = value; }
        }

        #endregion Properties
        #region Methods

        public static int GetMax()
        {
            return MAXIMUM_ZONE_NUMBER;
        }
        public static int GetMin()
        {
            return MINIMUM_ZONE_NUMBER;
        }
        public static object GetInitialValue()
        {
            return MINIMUM_ZONE_NUMBER;
        }

        #endregion Methods
    }
}
