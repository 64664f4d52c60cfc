/*
 * Records one history entry: identifying numbers (NodeId, Node, Loop, Address, SubAddress,
 * PointIndex), raw uint advanced time values, and DateTime fields for creation, activation, test,
 * disable and enable, several split into full, date and time parts. Unset dates in some fields are
 * marked with an instance sentinel of 1 January 2000 midnight. The constructor stamps that
 * sentinel into four fields, and GetLastActivated compares two of them against it to choose which
 * activation time to report, so both rely on the same sentinel value.
 */
using System;

using ServiceTool.Domain;

namespace ServiceTool.TransferObjects
{
    [Serializable()]
    [DomainObject(typeof(HistoryEntry))]
    public class HistoryEntryTO
    {
        #region Constructor
		/// <summary>
		/// Field initializers run before this body, so zero_date_time already holds 2000-01-01
		/// 00:00 here even though it is declared further down. Only created_date,
		/// last_activated_date, last_input_activated and last_output_activated get the sentinel;
		/// every other DateTime field keeps DateTime.MinValue (0001-01-01) until set.
		/// </summary>
		public HistoryEntryTO()
		{
            created_date = zero_date_time;
            last_activated_date = zero_date_time;
            last_input_activated = zero_date_time;
            last_output_activated = zero_date_time;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Prefers the input activation time: it returns last_input_activated when that differs
        /// from the sentinel, otherwise last_output_activated when that does, otherwise the
        /// sentinel itself. It does not compare the two, so input wins even when output is later;
        /// e.g. input 2010-03-01 and output 2011-06-01 returns 2010-03-01, while input at the
        /// sentinel and output 2011-06-01 returns 2011-06-01.
        /// </summary>
        public DateTime GetLastActivated()
        {
            DateTime lastActivated = zero_date_time;

            // DateTime equality compares ticks only, so a stored value equal to 2000-01-01 00:00
            // counts as unset whatever its Kind.
            if (last_input_activated != zero_date_time)
            {
                lastActivated = last_input_activated;
            }
            else if (last_output_activated != zero_date_time)
            {
                lastActivated = last_output_activated;
            }

            return lastActivated;
        }
        #endregion

        #region fields

        private bool in_use;
        private int history_id;
        private int node_id;
        private ushort point_index;
        /// <summary>
        /// Exposed as the Node property, not under a network name.
        /// </summary>
        private ushort network_id;
        private byte loop;
        private int address;
        private int sub_address;
        private byte measurement;
        /// <summary>
        /// These uint values are stored as given; nothing in this class converts them to the
        /// DateTime fields below or back.
        /// </summary>
        private uint created_advanced_time_date;
        private uint last_input_activated_advanced_time_date;
        private uint last_output_activated_advanced_time_date;
        private uint last_test_advanced_time_date;
        private uint last_disable_advanced_time_date;
        private uint last_enable_advanced_time_date;
        /// <summary>
        /// Each event has a full value plus separate Date and Time fields; they are independent
        /// setters, so keeping them consistent is left to callers.
        /// </summary>
        private DateTime created;
        private DateTime created_date;
        private DateTime created_time;
        private DateTime last_activated;
        private DateTime last_activated_date;
        private DateTime last_activated_time;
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

        // Constant
        DateTime zero_date_time = new DateTime(2000, 1, 1, 0, 0, 0);

        #endregion fields

        #region properties

        public int HistoryId
        {
            get { return history_id; }
            set { history_id = value; }
        }

        public int NodeId
        {
            get { return node_id; }
            set { node_id = value; }
        }

        public bool InUse
        {
            get { return in_use; }
            set { in_use = value; }
        }

        public UInt16 PointIndex
        {
            get { return point_index; }
            set { point_index = value; }
        }

        public ushort Node
        {
            get { return network_id; }
            set { network_id = value; }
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

        public byte Measurement
        {
            get { return measurement; }
            set { measurement = value; }
        }

        public UInt32 CreatedAdvancedTimeDate
        {
            get { return created_advanced_time_date; }
            set { created_advanced_time_date = value; }
        }

        public UInt32 LastInputActivatedAdvancedTimeDate
        {
            get { return last_input_activated_advanced_time_date; }
            set { last_input_activated_advanced_time_date = value; }
        }

        public UInt32 LastOutputActivatedAdvancedTimeDate
        {
            get { return last_output_activated_advanced_time_date; }
            set { last_output_activated_advanced_time_date = value; }
        }

        public UInt32 LastTestedAdvancedTimeDate
        {
            get { return last_test_advanced_time_date; }
            set { last_test_advanced_time_date = value; }
        }

        public UInt32 LastDisabledAdvancedTimeDate
        {
            get { return last_disable_advanced_time_date; }
            set { last_disable_advanced_time_date = value; }
        }

        public UInt32 LastEnabledAdvancedTimeDate
        {
            get { return last_enable_advanced_time_date; }
            set { last_enable_advanced_time_date = value; }
        }

        public DateTime Created
        {
            get { return created; }
            set { created = value; }
        }

        /// <summary>
        /// Starts at the sentinel, unlike Created and CreatedTime, which start at
        /// DateTime.MinValue.
        /// </summary>
        public DateTime CreatedDate
        {
            get { return created_date; }
            set { created_date = value; }
        }

        public DateTime CreatedTime
        {
            get { return created_time; }
            set { created_time = value; }
        }

        /// <summary>
        /// Setting this to anything but the sentinel makes GetLastActivated return it ahead of
        /// LastOutputActivated.
        /// </summary>
        public DateTime LastInputActivated
        {
            get { return last_input_activated; }
            set { last_input_activated = value; }
        }

        public DateTime LastOutputActivated
        {
            get { return last_output_activated; }
            set { last_output_activated = value; }
        }

        /// <summary>
        /// A plain stored value; GetLastActivated neither reads nor updates it.
        /// </summary>
        public DateTime LastActivated
        {
            get { return last_activated; }
            set { last_activated = value; }
        }

        public DateTime LastActivatedDate
        {
            get { return last_activated_date; }
            set { last_activated_date = value; }
        }

        public DateTime LastActivatedTime
        {
            get { return last_activated_time; }
            set { last_activated_time = value; }
        }

        public DateTime LastTest
        {
            get { return last_test; }
            set { last_test = value; }
        }

        public DateTime LastTestDate
        {
            get { return last_test_date; }
            set { last_test_date = value; }
        }

        public DateTime LastTestTime
        {
            get { return last_test_time; }
            set { last_test_time = value; }
        }

        public DateTime LastDisable
        {
            get { return last_disable; }
            set { last_disable = value; }
        }

        public DateTime LastDisableDate
        {
            get { return last_disable_date; }
            set { last_disable_date = value; }
        }

        public DateTime LastDisableTime
        {
            get { return last_disable_time; }
            set { last_disable_time = value; }
        }

        public DateTime LastEnable
        {
            get { return last_enable; }
            set { last_enable = value; }
        }

        public DateTime LastEnableDate
        {
            get { return last_enable_date; }
            set { last_enable_date = value; }
        }

        public DateTime LastEnableTime
        {
            get { return last_enable_time; }
            set { last_enable_time = value; }
        }

        #endregion properties
    }
}
