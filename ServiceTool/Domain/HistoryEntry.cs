/*
 * Holds one point's history record, mapped to the dbo.Histories table through DBTable and DBColumn
 * attributes. A record is filled from a raw byte buffer, from a BmsPointHistory message, or
 * property by property through the setters. Each event has two forms: a packed uint timestamp
 * copied straight from the source, and DateTime values that the constructors seed and the private
 * Set methods keep split into a full value, a date at midnight and a time of day on 2000-01-01.
 * Setting an input or output activation time also moves the shared last-activated values, so the
 * order in which setters run decides what those hold.
 */
using ServiceTool.DataAccess;
using System;
using System.Data;
using Advanced.Message.BMS;
using System.IO;

namespace ServiceTool.Domain {

    /// <summary>
    /// The constructors never turn the packed uint timestamps into the DateTime fields, so the two
    /// groups of values are filled independently of each other.
    /// </summary>
    [DBTable("Histories", "dbo")]
    public class HistoryEntry {
        private bool in_use = false;
        private int history_id = 0;
        /// <summary>
        /// Floor and unset marker for activation times: SetLastActivated and its Date and Time
        /// variants clamp anything earlier to it, and the input and output setters treat a value
        /// equal to it as unset. Being static, it is shared by every instance.
        /// </summary>
        public static DateTime ZeroDateTime = new DateTime(2000, 1, 1, 0, 0, 0);

        /// <summary>
        /// Kept apart from network_id: NodeId is its own column, while the Node property reads and
        /// writes network_id.
        /// </summary>
        private int node_id = 0;
        private ushort point_index = 0;
        private ushort network_id = 0;
        private byte loop = 0;
        private int address = 0;
        private int sub_address = 0;
        private byte measurement = 0;
        /// <summary>
        /// Packed timestamps as received; nothing here decodes them.
        /// </summary>
        private uint created_advanced_time_date = 0;
        private uint last_input_activated_advanced_time_date = 0;
        private uint last_output_activated_advanced_time_date = 0;
        private uint last_test_advanced_time_date = 0;
        private uint last_disable_advanced_time_date = 0;
        private uint last_enable_advanced_time_date = 0;
        /// <summary>
        /// Most events have three fields: the full value, its date at midnight, and its time of day
        /// on 2000-01-01 with fractional seconds dropped. Any field a constructor leaves unset
        /// holds default(DateTime), which is DateTime.MinValue.
        /// </summary>
        private DateTime created;
        private DateTime created_date;
        private DateTime created_time;
        private DateTime last_activated;
		private DateTime last_activated_date;
		private DateTime last_activated_time;
        /// <summary>
        /// These two have no date or time split of their own; their setters feed last_activated and
        /// its parts instead.
        /// </summary>
        private DateTime last_input_activated;
        private DateTime last_output_activated;
        private DateTime last_test;
        private DateTime last_test_date;
        private DateTime last_test_time;
        private DateTime last_disable;
        private DateTime last_disable_date;
        private DateTime last_disable_time;
        private DateTime last_enable;
        private DateTime last_enable_date;
        private DateTime last_enable_time;

        [DBColumn("HistoryId", SqlDbType.Int, true, true, false, 0)]
        public int HistoryId {
            get { return history_id; }
            set { history_id = value; }
        }

        [DBColumn("NodeId", SqlDbType.Int, true, 1)]
        public int NodeId {
            get { return node_id; }
            set { node_id = value; }
        }

        [DBColumn("InUse", SqlDbType.Bit, true, 1)]
        public bool InUse {
            get { return in_use; }
            set { in_use = value; }
        }

        [DBColumn("PointIndex", SqlDbType.Int, true, 2)]
        public ushort PointIndex {
            get { return point_index; }
            set { point_index = value; }
        }

        /// <summary>
        /// Backed by network_id, not node_id.
        /// </summary>
        [DBColumn("Node", SqlDbType.Int, true, 3)]
        public ushort Node {
            get { return network_id; }
            set { network_id = value; }
        }

        [DBColumn("Loop", SqlDbType.Int, true, 5)]
        public byte Loop {
            get { return loop; }
            set { loop = value; }
        }

        [DBColumn("Address", SqlDbType.Int, true, 6)]
        public int Address {
            get { return address; }
            set { address = value; }
        }

        [DBColumn("SubAddress", SqlDbType.Int, true, 7)]
        public int SubAddress {
            get { return sub_address; }
            set { sub_address = value; }
        }

        [DBColumn("Measurement", SqlDbType.Int, true, 5)]
        public byte Measurement {
            get { return measurement; }
            set { measurement = value; }
        }

        [DBColumn("CreatedAdvancedTimeDate", SqlDbType.Int, true, 12)]
        public uint CreatedAdvancedTimeDate {
            get { return created_advanced_time_date; }
            set { created_advanced_time_date = value; }
        }

        [DBColumn("LastInputActivatedAdvancedTimeDate", SqlDbType.Int, true, 12)]
        public uint LastInputActivatedAdvancedTimeDate {
            get { return last_input_activated_advanced_time_date; }
            set { last_input_activated_advanced_time_date = value; }
        }

        [DBColumn("LastOutputActivatedAdvancedTimeDate", SqlDbType.Int, true, 12)]
        public uint LastOutputActivatedAdvancedTimeDate {
            get { return last_output_activated_advanced_time_date; }
            set { last_output_activated_advanced_time_date = value; }
        }

        [DBColumn("LastTestedAdvancedTimeDate", SqlDbType.Int, true, 12)]
        public uint LastTestedAdvancedTimeDate {
            get { return last_test_advanced_time_date; }
            set { last_test_advanced_time_date = value; }
        }

        [DBColumn("LastDisabledAdvancedTimeDate", SqlDbType.Int, true, 12)]
        public uint LastDisabledAdvancedTimeDate {
            get { return last_disable_advanced_time_date; }
            set { last_disable_advanced_time_date = value; }
        }

        [DBColumn("LastEnabledAdvancedTimeDate", SqlDbType.Int, true, 12)]
        public uint LastEnabledAdvancedTimeDate {
            get { return last_enable_advanced_time_date; }
            set { last_enable_advanced_time_date = value; }
        }

        [DBColumn("Created", SqlDbType.DateTime, true, 12)]
        public DateTime Created {
            get { return created; }
            // Also overwrites CreatedDate and CreatedTime with the split parts of the value.
            set { SetCreated(value); }
        }

        [DBColumn("CreatedDate", SqlDbType.DateTime, true, 12)]
        public DateTime CreatedDate {
            get { return created_date; }
            // Replaces CreatedTime too, with the time part of the given value, and leaves Created
            // unchanged; a loader that sets CreatedTime before CreatedDate therefore loses the
            // CreatedTime it set.
            set { SetCreatedDate(value); }
        }

        [DBColumn("CreatedTime", SqlDbType.DateTime, true, 12)]
        public DateTime CreatedTime {
            get { return created_time; }
            // Stored as given, with no split or clamp; a later Created or CreatedDate assignment
            // replaces it.
            set { created_time = value; }
        }

        [DBColumn("LastInputActivated", SqlDbType.DateTime, true, 12)]
        public DateTime LastInputActivated {
            get { return last_input_activated; }
            // Also moves LastActivated and its Date and Time parts, unless the value equals
            // ZeroDateTime.
            set { SetLastInputActivated(value); }
        }

        [DBColumn("LastOutputActivated", SqlDbType.DateTime, true, 12)]
        public DateTime LastOutputActivated {
            get { return last_output_activated; }
            set { SetLastOutputActivated(value); }
        }

        [DBColumn("LastActivated", SqlDbType.DateTime, true, 12)]
        public DateTime LastActivated {
            get { return last_activated; }
            // Values before ZeroDateTime are clamped, see SetLastActivated.
            set { SetLastActivated(value); }
        }

        [DBColumn("LastActivatedDate", SqlDbType.DateTime, true, 12)]
        public DateTime LastActivatedDate {
            get { return last_activated_date; }
            // Changes only the date part; unlike CreatedDate, the time part is left alone.
            set { SetLastActivatedDate(value); }
        }

        [DBColumn("LastActivatedTime", SqlDbType.DateTime, true, 12)]
        public DateTime LastActivatedTime {
            get { return last_activated_time; }
            set { SetLastActivatedTime(value); }
        }
        
        [DBColumn("LastTest", SqlDbType.DateTime, true, 12)]
        public DateTime LastTest {
            get { return last_test; }
            set { SetLastTest(value); }
        }

        [DBColumn("LastTestDate", SqlDbType.DateTime, true, 12)]
        public DateTime LastTestDate {
            get { return last_test_date; }
            // Like CreatedDate, this also replaces LastTestTime; LastDisableDate and
            // LastEnableDate do the same for their own Time fields.
            set { SetLastTestDate(value); }
        }

        [DBColumn("LastTestTime", SqlDbType.DateTime, true, 12)]
        public DateTime LastTestTime {
            get { return last_test_time; }
            set { last_test_time = value; }
        }

        [DBColumn("LastDisable", SqlDbType.DateTime, true, 12)]
        public DateTime LastDisable {
            get { return last_disable; }
            set { SetLastDisable(value); }
        }

        [DBColumn("LastDisableDate", SqlDbType.DateTime, true, 12)]
        public DateTime LastDisableDate {
            get { return last_disable_date; }
            set { SetLastDisableDate(value); }
        }

        [DBColumn("LastDisableTime", SqlDbType.DateTime, true, 12)]
        public DateTime LastDisableTime {
            get { return last_disable_time; }
            set { last_disable_time = value; }
        }

        [DBColumn("LastEnable", SqlDbType.DateTime, true, 12)]
        public DateTime LastEnable {
            get { return last_enable; }
            set { SetLastEnable(value); }
        }

        [DBColumn("LastEnableDate", SqlDbType.DateTime, true, 12)]
        public DateTime LastEnableDate {
            get { return last_enable_date; }
            set { SetLastEnableDate(value); }
        }

        [DBColumn("LastEnableTime", SqlDbType.DateTime, true, 12)]
        public DateTime LastEnableTime {
            get { return last_enable_time; }
            set { last_enable_time = value; }
        }


        /// <summary>
        /// Only last_activated_date is seeded; every other DateTime stays DateTime.MinValue and
        /// every packed timestamp stays 0 until a property is set.
        /// </summary>
        public HistoryEntry() {
            last_activated_date = new DateTime(2000, 1, 1, 0, 0, 0);
        }

        /// <summary>
        /// Reads a fixed layout of at least 29 bytes: byte 0 is the in-use flag, where any nonzero
        /// byte means true; bytes 1 to 4 are loop, address, sub-address and measurement; bytes 5 to
        /// 28 are six little-endian uint timestamps. A shorter buffer throws
        /// IndexOutOfRangeException. Node is not read and stays 0.
        /// </summary>
        public HistoryEntry(int point_index, MemoryStream data) {
            // ToArray copies the whole stream regardless of its Position, so the layout always
            // starts at the stream's first byte.
            byte[] r = data.ToArray();

            // Convert.ToUInt16 throws OverflowException for an index outside 0 to 65535 instead of
            // wrapping.
            this.point_index = Convert.ToUInt16(point_index);
            in_use = Convert.ToBoolean(r[0]);
            loop = r[1];
            address = r[2];
            sub_address = r[3];
            measurement = r[4];
            // Bytes 5 to 8, low byte first: 0x78, 0x56, 0x34, 0x12 give 0x12345678. Casting the
            // top byte to uint keeps a top byte of 0x80 or more from turning the sum negative; the
            // mixed uint and int sum is a long, which Convert.ToUInt32 narrows and which cannot
            // exceed 0xFFFFFFFF here.
            created_advanced_time_date = Convert.ToUInt32(((uint)r[8] << 24) + (r[7] << 16) + (r[6] << 8) + r[5]);
            // Same layout, one field every four bytes: 9 to 12, then 13 to 16, 17 to 20, 21 to 24
            // and 25 to 28.
            last_input_activated_advanced_time_date = Convert.ToUInt32(((uint)r[12] << 24) + (r[11] << 16) + (r[10] << 8) + r[9]);
            last_output_activated_advanced_time_date = Convert.ToUInt32(((uint)r[16] << 24) + (r[15] << 16) + (r[14] << 8) + r[13]);
            last_test_advanced_time_date = Convert.ToUInt32(((uint)r[20] << 24) + (r[19] << 16) + (r[18] << 8) + r[17]);
            last_disable_advanced_time_date = Convert.ToUInt32(((uint)r[24] << 24) + (r[23] << 16) + (r[22] << 8) + r[21]);
            last_enable_advanced_time_date = Convert.ToUInt32(((uint)r[28] << 24) + (r[27] << 16) + (r[26] << 8) + r[25]);
            // The last-activated fields are seeded directly because the input and output setters
            // below receive a value equal to ZeroDateTime and so leave them untouched.
            created_date = new DateTime(2000, 1, 1, 0, 0, 0);
            last_activated = new DateTime(2000, 1, 1, 0, 0, 0);
            last_activated_date = new DateTime(2000, 1, 1, 0, 0, 0);
            last_activated_time = new DateTime(2000, 1, 1, 0, 0, 0);
            LastInputActivated = new DateTime(2000, 1, 1, 0, 0, 0);
            LastOutputActivated = new DateTime(2000, 1, 1, 0, 0, 0);
            // These Date setters also set the matching Time fields to midnight on 2000-01-01;
            // created, created_time, last_test, last_disable and last_enable keep
            // DateTime.MinValue.
            LastEnableDate = new DateTime(2000, 1, 1, 0, 0, 0);
            LastDisableDate = new DateTime(2000, 1, 1, 0, 0, 0);
            LastTestDate = new DateTime(2000, 1, 1, 0, 0, 0);
        }

        /// <summary>
        /// Copies the same values from a decoded message, including NetworkId into network_id,
        /// which the byte constructor leaves at 0, then seeds the DateTime fields exactly as the
        /// byte constructor does.
        /// </summary>
        public HistoryEntry(BmsPointHistory bms_point_history) {
            in_use = bms_point_history.InUse;
            point_index = bms_point_history.PointIndex;
            network_id = bms_point_history.NetworkId;
            loop = bms_point_history.Loop;
            address = bms_point_history.Address;
            sub_address = bms_point_history.SubAddress;
            measurement = bms_point_history.Measurement;
            created_advanced_time_date = bms_point_history.CreationTimeDate;
            last_input_activated_advanced_time_date = bms_point_history.LastInputActivatedTimeDate;
            last_output_activated_advanced_time_date = bms_point_history.LastOutputActivatedTimeDate;
            last_test_advanced_time_date = bms_point_history.LastTestTimeDate;
            last_disable_advanced_time_date = bms_point_history.LastDisableTimeDate;
            last_enable_advanced_time_date = bms_point_history.LastEnableTimeDate;
            created_date = new DateTime(2000, 1, 1, 0, 0, 0);
            last_activated = new DateTime(2000, 1, 1, 0, 0, 0);
            last_activated_date = new DateTime(2000, 1, 1, 0, 0, 0);
            last_activated_time = new DateTime(2000, 1, 1, 0, 0, 0);
            LastInputActivated = new DateTime(2000, 1, 1, 0, 0, 0);
            LastOutputActivated = new DateTime(2000, 1, 1, 0, 0, 0);
            LastEnableDate = new DateTime(2000, 1, 1, 0, 0, 0);
            LastDisableDate = new DateTime(2000, 1, 1, 0, 0, 0);
            LastTestDate = new DateTime(2000, 1, 1, 0, 0, 0);
        }

        /// <summary>
        /// Splits one value three ways: 14:05:09.750 on some day D gives created_date D at 00:00:00
        /// and created_time 2000-01-01 14:05:09 with the milliseconds lost, while created keeps the
        /// full value.
        /// </summary>
        private void SetCreated(DateTime date_time) {
            created = date_time;
            created_date = new DateTime(date_time.Year, date_time.Month, date_time.Day, 0, 0, 0);
            created_time = new DateTime(2000, 1, 1, date_time.Hour, date_time.Minute, date_time.Second);
        }

        /// <summary>
        /// Same split as SetCreated, but created is left as it was, so CreatedDate and Created can
        /// disagree.
        /// </summary>
        private void SetCreatedDate(DateTime date_time) {
            created_date = new DateTime(date_time.Year, date_time.Month, date_time.Day, 0, 0, 0);
            created_time = new DateTime(2000, 1, 1, date_time.Hour, date_time.Minute, date_time.Second);
        }

        /// <summary>
        /// A value before ZeroDateTime, such as DateTime.MinValue, clamps last_activated and
        /// last_activated_date to it, while last_activated_time keeps its previous value.
        /// </summary>
        private void SetLastActivated(DateTime date_time) {
            if(date_time.CompareTo(ZeroDateTime) < 0) {
                last_activated = ZeroDateTime;
                last_activated_date = ZeroDateTime;
            } else {
                last_activated = date_time;
                last_activated_date = new DateTime(date_time.Year, date_time.Month, date_time.Day, 0, 0, 0);
                last_activated_time = new DateTime(2000, 1, 1, date_time.Hour, date_time.Minute, date_time.Second);
            }
        }

        /// <summary>
        /// Clamps like SetLastActivated but changes only the date part.
        /// </summary>
        private void SetLastActivatedDate(DateTime date_time) {
            if(date_time.CompareTo(ZeroDateTime) < 0) {
                last_activated_date = ZeroDateTime;
            } else {
                last_activated_date = new DateTime(date_time.Year, date_time.Month, date_time.Day, 0, 0, 0);
            }
        }

        /// <summary>
        /// A value before ZeroDateTime becomes ZeroDateTime itself, which is midnight on the same
        /// base date that times use.
        /// </summary>
        private void SetLastActivatedTime(DateTime date_time) {
            if(date_time.CompareTo(ZeroDateTime) < 0) {
                last_activated_time = ZeroDateTime;
            } else {
                last_activated_time = new DateTime(2000, 1, 1, date_time.Hour, date_time.Minute, date_time.Second);
            }
        }

        /// <summary>
        /// There is no clamp here: any value other than exactly ZeroDateTime, including
        /// DateTime.MinValue, is copied to the last-activated fields. The most recent call of this
        /// or SetLastOutputActivated wins, not the later timestamp: setting output to 10:00 and
        /// then input to 09:00 leaves LastActivated at 09:00.
        /// </summary>
        private void SetLastInputActivated(DateTime date_time) {
            last_input_activated = date_time;

            if (ZeroDateTime.CompareTo(date_time) != 0) {
                last_activated = date_time;
                last_activated_date = new DateTime(date_time.Year, date_time.Month, date_time.Day, 0, 0, 0);
                last_activated_time = new DateTime(2000, 1, 1, date_time.Hour, date_time.Minute, date_time.Second);
            }
        }

        /// <summary>
        /// Mirrors SetLastInputActivated and writes the same last-activated fields.
        /// </summary>
        private void SetLastOutputActivated(DateTime date_time) {
            last_output_activated = date_time;

            if (ZeroDateTime.CompareTo(date_time) != 0) {
                last_activated = date_time;
                last_activated_date = new DateTime(date_time.Year, date_time.Month, date_time.Day, 0, 0, 0);
                last_activated_time = new DateTime(2000, 1, 1, date_time.Hour, date_time.Minute, date_time.Second);
            }
        }

        /// <summary>
        /// Same three-way split as SetCreated; SetLastDisable and SetLastEnable repeat it for their
        /// own fields.
        /// </summary>
        private void SetLastTest(DateTime date_time) {
            last_test = date_time;
            last_test_date = new DateTime(date_time.Year, date_time.Month, date_time.Day, 0, 0, 0);
            last_test_time = new DateTime(2000, 1, 1, date_time.Hour, date_time.Minute, date_time.Second);
        }

        /// <summary>
        /// Replaces last_test_time too, while last_test keeps its value.
        /// </summary>
        private void SetLastTestDate(DateTime date_time) {
            last_test_date = new DateTime(date_time.Year, date_time.Month, date_time.Day, 0, 0, 0);
            last_test_time = new DateTime(2000, 1, 1, date_time.Hour, date_time.Minute, date_time.Second);
        }

        private void SetLastDisable(DateTime date_time) {
            last_disable = date_time;
            last_disable_date = new DateTime(date_time.Year, date_time.Month, date_time.Day, 0, 0, 0);
            last_disable_time = new DateTime(2000, 1, 1, date_time.Hour, date_time.Minute, date_time.Second);
        }

        /// <summary>
        /// Replaces last_disable_time too, while last_disable keeps its value.
        /// </summary>
        private void SetLastDisableDate(DateTime date_time) {
            last_disable_date = new DateTime(date_time.Year, date_time.Month, date_time.Day, 0, 0, 0);
            last_disable_time = new DateTime(2000, 1, 1, date_time.Hour, date_time.Minute, date_time.Second);
        }
        
        private void SetLastEnable(DateTime date_time) {
            last_enable = date_time;
            last_enable_date = new DateTime(date_time.Year, date_time.Month, date_time.Day, 0, 0, 0);
            last_enable_time = new DateTime(2000, 1, 1, date_time.Hour, date_time.Minute, date_time.Second);
        }

        /// <summary>
        /// Replaces last_enable_time too, while last_enable keeps its value.
        /// </summary>
        private void SetLastEnableDate(DateTime date_time) {
            last_enable_date = new DateTime(date_time.Year, date_time.Month, date_time.Day, 0, 0, 0);
            last_enable_time = new DateTime(2000, 1, 1, date_time.Hour, date_time.Minute, date_time.Second);
        }
    }
}
