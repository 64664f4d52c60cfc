/*
 * Holds one log record as plain values: LogId and NodeId, a Node number, Zone, Loop, Address,
 * SubAddress and DetectorNumber, a byte VisibleState, a ushort AnalogueValue and a raw uint
 * AdvancedDateTime.
 */
using System;

using ServiceTool.Domain;

namespace ServiceTool.TransferObjects
{
    /// <summary>
    /// No constructor is declared, so every field starts at zero until set.
    /// </summary>
    [Serializable()]
    [DomainObject(typeof(LogEntry))]
    public class LogEntryTO
    {
        #region fields

        private int log_id;
        private int node_id;
        /// <summary>
        /// Exposed as the Node property; the field name differs from the property name.
        /// </summary>
        private ushort network_id;
        private ushort zone;
        private byte loop;
        private int address;
        private int sub_address;
        private int detector_number;
        /// <summary>
        /// A single byte, 0 to 255.
        /// </summary>
        private byte visible_state;
        /// <summary>
        /// ushort limits AnalogueValue to 0 through 65535.
        /// </summary>
        private ushort analogue_value;
        /// <summary>
        /// Kept as the raw uint; unlike HistoryEntryTO there is no DateTime form of this time here.
        /// </summary>
        private uint advanced_date_time;

        #endregion fields

        #region properties

        public int LogId
        {
            get { return log_id; }
            set { log_id = value; }
        }

        public int NodeId
        {
            get { return node_id; }
            set { node_id = value; }
        }

        public ushort Node
        {
            get { return network_id; }
            set { network_id = value; }
        }

        public ushort Zone
        {
            get { return zone; }
            set { zone = value; }
        }

        public byte Loop
        {
            get { return loop; }
            set { loop = value; }
        }

        public int Address
        {
            get { return address; }
            set { address = value; }
        }

        public int SubAddress
        {
            get { return sub_address; }
            set { sub_address = value; }
        }

        public int DetectorNumber
        {
            get { return detector_number; }
            set { detector_number = value; }
        }

        public byte VisibleState
        {
            get { return visible_state; }
            set { visible_state = value; }
        }

        public ushort AnalogueValue
        {
            get { return analogue_value; }
            set { analogue_value = value; }
        }

        public UInt32 AdvancedDateTime
        {
            get { return advanced_date_time; }
            set { advanced_date_time = value; }
        }
        #endregion properties
    }
}
