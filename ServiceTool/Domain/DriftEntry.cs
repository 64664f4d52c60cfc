/*
 * Holds the drift reading of one point, taking the point index from the caller and the drift from
 * the first byte of a stream.
 */
using System;
using System.IO;
using Advanced.Message;

namespace ServiceTool.Domain
{
    public class DriftEntry
    {
        ushort network_id;
        ushort point_index;
        sbyte percentage_drift;

        /// <summary>
        /// Convert.ToUInt16 throws OverflowException for an index below 0 or above 65535.
        /// network_id stays 0 until NetworkId is assigned.
        /// </summary>
        public DriftEntry(int point_index, MemoryStream data)
        {
            byte[] buffer = data.ToArray();

            this.point_index = System.Convert.ToUInt16(point_index);
            // The byte is read as signed, so in the default unchecked context 0xFE becomes -2; an
            // empty stream throws at index 0.
            this.percentage_drift = (sbyte)buffer[0];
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

        public sbyte PercentageDrift
        {
            get
            {
                return this.percentage_drift;
            }
            set
            {
                this.percentage_drift = value;
            }
        }
    } // DriftEntry
}
