/*
 * Holds one event-log row, mapped to dbo.Logs, built from a buffer of at least 15 bytes or set
 * property by property. Two routes, LogEntryComparer and IsEqual, decide whether two rows describe
 * the same event; both test the same eight fields and ignore LogId, NodeId, LogIndex, Date, Time
 * and DetectorNumber, so rows with different storage ids still match.
 */
using ServiceTool.DataAccess;
using System;
using System.Data;
using System.Collections.Generic;
using System.IO;
using Advanced.Message.BMS;

namespace ServiceTool.Domain
{
    /// <summary>
    /// Lets hash-based collections and LINQ calls treat log entries as equal by content.
    /// </summary>
    public class LogEntryComparer : IEqualityComparer<LogEntry> {
        /// <summary>
        /// Both arguments must be non-null; a null one throws NullReferenceException.
        /// </summary>
        public bool Equals(LogEntry entry1, LogEntry entry2) {
            return entry1.AdvancedDateTime == entry2.AdvancedDateTime && 
                entry1.Node == entry2.Node && 
                entry1.Loop == entry2.Loop &&
                entry1.Zone == entry2.Zone && 
                entry1.Address == entry2.Address && 
                entry1.SubAddress == entry2.SubAddress &&
                entry1.VisibleState == entry2.VisibleState &&
                entry1.AnalogueValue == entry2.AnalogueValue;
        }
        /// <summary>
        /// A constant hash agrees with Equals for any field values, so hashed sets and Distinct put
        /// every entry in one bucket and decide duplicates by Equals alone, comparing against each
        /// stored entry.
        /// </summary>
        public int GetHashCode(LogEntry obj) {return 0;}
    }

    [DBTable("Logs", "dbo")]
    public class LogEntry
    {
        private int log_id = 0;
        private int node_id = 0;
        private ushort log_index = 0;
        private ushort network_id = 0;
        private ushort zone = 0;
        private byte loop = 0;
        private int address = 0;
        private int sub_address = 0;
        private int detector_number = 0;
        private byte visible_state = 0;
        private ushort analogue_value = 0;
        private uint advanced_date_time = 0;
        private DateTime date;
        private DateTime time;


        [DBColumn("LogId", SqlDbType.Int, true, true, false, 0)]
        public int LogId { get { return log_id; } set { log_id = value; } }

        [DBColumn("NodeId", SqlDbType.Int, true, 1)]
        public int NodeId { get { return node_id; } set { node_id = value; } }

        [DBColumn("LogIndex", SqlDbType.Int, true, 2)]
        public ushort LogIndex { get { return log_index; } set { log_index = value; } }

        [DBColumn("Node", SqlDbType.Int, true, 3)]
        public ushort Node { get { return network_id; } set { network_id = value; } }

        [DBColumn("Zone", SqlDbType.Int, true, 4)]
        public ushort Zone { get { return zone; } set { zone = value; } }

        [DBColumn("Loop", SqlDbType.Int, true, 5)]
        public byte Loop { get { return loop; } set { loop = value; } }

        [DBColumn("Address", SqlDbType.Int, true, 6)]
        public int Address { get { return address; } set { address = value; } }

        [DBColumn("SubAddress", SqlDbType.Int, true, 7)]
        public int SubAddress { get { return sub_address; } set { sub_address = value; } }

        [DBColumn("VisibleState", SqlDbType.Int, true, 8)]
        public byte VisibleState { get { return visible_state; } set { visible_state = value; } }

        [DBColumn("AnalogueValue", SqlDbType.Int, true, 9)]
        public ushort AnalogueValue { get { return analogue_value; } set { analogue_value = value; } }

        [DBColumn("Date", SqlDbType.DateTime, true, 10)]
        public DateTime Date { get { return date; } set { date = value; } }

        [DBColumn("Time", SqlDbType.DateTime, true, 11)]
        public DateTime Time { get { return time; } set { time = value; } }

        [DBColumn("AdvancedDateTime", SqlDbType.Int, true, 12)]
        public uint AdvancedDateTime { get { return advanced_date_time; } set { advanced_date_time = value; } }

        [DBColumn("DetectorNumber", SqlDbType.Int, true, 13)]
        public int DetectorNumber { get { return detector_number; } set { detector_number = value; } }


        public LogEntry()
        {
        }
        
        /// <summary>
        /// Needs at least 15 bytes, read from the start of the stream; byte 7 is skipped and
        /// multi-byte fields are little-endian.
        /// </summary>
        public LogEntry(MemoryStream data)
        {
            byte[] r = data.ToArray();

			network_id = r[0];
			loop = r[1];
			address = r[2];
			sub_address = r[3];

            // Shifts sub-addresses down by one: raw 3 becomes 2, raw 1 becomes 0, and raw 0 stays
            // 0.
            if(sub_address > 0) {
                sub_address--;
            }

            // Tested after the shift, so address 0 with raw sub-address 0 or 1 sets both to -1,
            // while address 0 with raw 2 keeps sub-address 1.
            if(address == 0 && sub_address == 0) {
                address = -1;
                sub_address = -1;
            }

            // Low byte first: bytes 0x34, 0x12 give zone 0x1234; the result never exceeds 65535,
            // so the conversion cannot overflow.
            zone = Convert.ToUInt16((r[5] << 8) + r[4]);
            visible_state = r[6];
            analogue_value = Convert.ToUInt16((r[9] << 8) + r[8]);
            // Every byte is cast to uint, so the sum stays uint and a top byte of 0x80 or more
            // cannot turn it negative.
            advanced_date_time = Convert.ToUInt32(((uint)r[13] << 24) + ((uint)r[12] << 16) + ((uint)r[11] << 8) + r[10]);
            detector_number = r[14];

            // Any value outside the DetectorNumber range falls back to 0.
            if(detector_number < ServiceTool.Domain.DetectorNumber.GetMin() || detector_number > ServiceTool.Domain.DetectorNumber.GetMax()) {
                detector_number = 0;
            }
        }

        /// <summary>
        /// Same test as LogEntryComparer.Equals, for callers that hold an entry; entry2 must be
        /// non-null.
        /// </summary>
        public bool IsEqual(LogEntry entry2) {
            return AdvancedDateTime == entry2.AdvancedDateTime && 
                this.Node == entry2.Node && 
                this.Loop == entry2.Loop &&
                this.Zone == entry2.Zone && 
                this.Address == entry2.Address && 
                this.SubAddress == entry2.SubAddress &&
                this.VisibleState == entry2.VisibleState &&
                AnalogueValue == entry2.AnalogueValue;
        }
    }
}
