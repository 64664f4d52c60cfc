/*
 * Holds the wireless readings of one point. It takes the point index from the caller and four
 * signed values from the first four bytes of a stream: primary and backup signal strength, battery
 * level and battery efficiency.
 */
using System;
using System.IO;
using Advanced.Message;

namespace ServiceTool.Domain
{
    public class WirelessPointParameters
    {
        ushort network_id;
        ushort point_index;
        sbyte primary_signal_strength;
        sbyte backup_signal_strength;
        sbyte battery_level;
        sbyte battery_efficiency;

        /// <summary>
        /// The stream must hold at least four bytes, or indexing past the end of the array throws.
        /// An index outside 0 to 65535 makes Convert.ToUInt16 throw OverflowException, and
        /// network_id stays 0 until NetworkId is set.
        /// </summary>
        public WirelessPointParameters(int point_index, MemoryStream data)
        {
            byte[] buffer = data.ToArray();

            this.point_index = System.Convert.ToUInt16(point_index);
            // unchecked keeps each byte's bits as a signed value even in a checked context: 0x80
            // becomes -128 and 0xC4 becomes -60, while 0x00 to 0x7F keep their value.
            this.primary_signal_strength = unchecked((sbyte)buffer[0]);
            this.backup_signal_strength = unchecked((sbyte)buffer[1]);
            this.battery_level = unchecked((sbyte)buffer[2]);
            this.battery_efficiency = unchecked((sbyte)buffer[3]);
        }

        public ushort NetworkId
        {
            get
            {
                return this.network_id;
            }
            set
            {
                this.network_id = value;
            }
        }

        public ushort PointIndex
        {
            get
            {
                return this.point_index;
            }
            set
            {
                this.point_index = value;
            }
        }

        public sbyte PrimarySignalStrength
        {
            get
            {
                return this.primary_signal_strength;
            }
            set
            {
                this.primary_signal_strength = value;
            }
        }

        public sbyte BackupSignalStrength
        {
            get
            {
                return this.backup_signal_strength;
            }
            set
            {
                this.backup_signal_strength = value;
            }
        }

        public sbyte BatteryLevel
        {
            get
            {
                return this.battery_level;
            }
            set
            {
                this.battery_level = value;
            }
        }

        public sbyte BatteryEfficiency
        {
            get
            {
                return this.battery_efficiency;
            }
            set
            {
                this.battery_efficiency = value;
            }
        }
    } // WirelessPointParameters
}
