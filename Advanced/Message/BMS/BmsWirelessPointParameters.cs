/*
 * Builds a request for wireless point parameters and decodes the reply into per-point records.
 * PrepareToSend appends seven bytes to the message stream: id, length byte, network id, point
 * index low then high, count and a terminator. Receive reads the header, then splits each two-byte
 * record into four nibbles: primary signal, backup signal, battery level and battery efficiency.
 * Each nibble is written to an internal stream, or 0x7f is written in its place when it fails its
 * check. GetEntry then copies one decoded four-byte record out of that stream.
 */
using System;
using System.IO;
using System.Linq;

namespace Advanced.Message.BMS
{
    public class BmsWirelessPointParameters
    {
        private const byte MESSAGE_ID = 0x6e;
        /// <summary>
        /// Default record count, set by the sending constructor.
        /// </summary>
        private const byte NUMBER_OF_ENTRIES_TO_READ = 5;
        private const byte INVALID_VALUE = 0x7f;
        /// <summary>
        /// A nibble equal to 0x0f is treated as invalid. INVALID_VALUE is the marker written in its
        /// place.
        /// </summary>
        private const byte INVALID_VALUE_AFTER_SHIFT = 0x0f;
        private const byte WAITING_FOR_DATA = 0x00;
        private const byte MAX_BATTERY_LEVEL_VALUE = 8;
        private const byte MAX_BATTERY_EFFICIENCY_VALUE = 3;
        /// <summary>
        /// Decoded records take four bytes, one per nibble, although each record is two bytes on
        /// the wire.
        /// </summary>
        private const byte ENTRY_SIZE = 4;

        public const byte RESPONSE_ID = 0x6f;

        private ushort point_index;
        private ushort network_id;
        private MemoryStream entries;
        private byte primary_signal_strength;
        private byte backup_signal_strength;
        private byte battery_level;
        private byte battery_efficiency;
        private byte count;

        public byte Count
        {
            get { return count; }
            set { this.count = value; }
        }

        public ushort PointIndex
        {
            get { return (point_index); }
            set { point_index = value; }
        }
        public ushort NetworkId
        {
            get { return (network_id); }
            set { network_id = value; }
        }
        public byte PrimarySignalStrength
        {
            get { return primary_signal_strength; }
            set { primary_signal_strength = value; }
        }
        public byte BackupSignalStrength
        {
            get { return backup_signal_strength; }
            set { backup_signal_strength = value; }
        }

        public byte BatteryLevel
        {
            get { return battery_level; }
            set { battery_level = value; }
        }

        public byte BatteryEfficiency
        {
            get { return battery_efficiency; }
            set { battery_efficiency = value; }
        }

        public BmsWirelessPointParameters(ushort network_id, int point_index)
        {
            this.network_id = network_id;
            // The cast keeps only the low 16 bits, so 70000 becomes 4464.
            this.point_index = (ushort)point_index;
            this.count = NUMBER_OF_ENTRIES_TO_READ;
        }

        public BmsWirelessPointParameters(MemoryStream data)
        {
            this.Receive(data);
        }

        public void PrepareToSend(ref AdvancedBmsMessage message)
        {
            // Appends to whatever message.Data already holds, without clearing it. A network id
            // above 255 throws OverflowException because only one byte is sent.
            message.Data.WriteByte(MESSAGE_ID);
            message.Data.WriteByte(6);
            message.Data.WriteByte(Convert.ToByte(this.network_id));

            // The index goes low byte first: 300 is sent as 44 (0x2C), then 1.
            message.Data.WriteByte(Convert.ToByte(this.point_index % 0x100));
            message.Data.WriteByte(Convert.ToByte(this.point_index / 0x100));

            message.Data.WriteByte(this.count);
            message.Data.WriteByte(AdvancedBmsMessage.NO_MORE_MESSAGES);
        }

        public void Receive(MemoryStream data)
        {
            byte[] data_bytes = data.ToArray();
            // Shorter input leaves every field unchanged, so entries stays null on an object built
            // from a stream.
            if (data_bytes.Length >= 6)
            {
                this.network_id = data_bytes[2];
                // Reassembles the little-endian index: bytes 0x2C, 0x01 give 300.
                this.point_index = Convert.ToUInt16((data_bytes[4] << 8) + data_bytes[3]);
                this.count = data_bytes[5];
                this.entries = new MemoryStream();
                for (int i = 0; i < this.count; i++)
                {
                    // Record i starts at byte 6 + 2i. The loop stops once a record's second byte
                    // is missing, so entries can hold fewer records than count.
                    int idx = 6 + (i * 2);
                    if (idx + 1 >= data_bytes.Length)
                    {
                        break;
                    }
                    // High nibble is the primary signal and low nibble is the backup signal. For
                    // example, byte 0x5A gives 5 and 10, and both pass the check.
                    byte tmp_primary_signal = Convert.ToByte((data_bytes[idx] & 0xF0) >> 4);
                    if (this.IsPrimarySignalInvalid(tmp_primary_signal))
                    {
                        this.entries.WriteByte(INVALID_VALUE);
                    }
                    else
                    {
                        this.entries.WriteByte(tmp_primary_signal);
                    }
                    byte tmp_backup_signal = Convert.ToByte(data_bytes[idx] & 0x0F);
                    if (this.IsBackupSignalInvalid(tmp_backup_signal))
                    {
                        this.entries.WriteByte(INVALID_VALUE);
                    }
                    else
                    {
                        this.entries.WriteByte(tmp_backup_signal);
                    }
                    // Battery level must be 1 to 8 and efficiency 1 to 3. For example, byte 0x93
                    // gives level 9, which is replaced by 0x7f, and efficiency 3, which is kept.
                    byte tmp_battery_level = Convert.ToByte((data_bytes[idx + 1] & 0xF0) >> 4);
                    if (this.IsBatteryLevelInvalid(tmp_battery_level))
                    {
                        this.entries.WriteByte(INVALID_VALUE);
                    }
                    else
                    {
                        this.entries.WriteByte(tmp_battery_level);
                    }
                    byte tmp_battery_efficiency = Convert.ToByte(data_bytes[idx + 1] & 0x0F);
                    if (this.IsBatteryEfficiencyInvalid(tmp_battery_efficiency))
                    {
                        this.entries.WriteByte(INVALID_VALUE);
                    }
                    else
                    {
                        this.entries.WriteByte(tmp_battery_efficiency);
                    }
                }
                this.entries.Position = 0;
            }
        }

        private bool IsPrimarySignalInvalid(byte primary_signal_byte)
        {
            // Signal nibbles are rejected only at 0 (still waiting for data) and 15, so 1 to 14
            // pass.
            return (primary_signal_byte == INVALID_VALUE_AFTER_SHIFT || primary_signal_byte == WAITING_FOR_DATA);
        }

        private bool IsBackupSignalInvalid(byte backup_signal_byte)
        {
            return (backup_signal_byte == INVALID_VALUE_AFTER_SHIFT || backup_signal_byte == WAITING_FOR_DATA);
        }

        private bool IsBatteryLevelInvalid(byte battery_level_byte)
        {
            return (battery_level_byte == INVALID_VALUE_AFTER_SHIFT || battery_level_byte <= WAITING_FOR_DATA || battery_level_byte > MAX_BATTERY_LEVEL_VALUE);
        }

        private bool IsBatteryEfficiencyInvalid(byte battery_efficiency_byte)
        {
            return (battery_efficiency_byte == INVALID_VALUE_AFTER_SHIFT || battery_efficiency_byte <= WAITING_FOR_DATA || battery_efficiency_byte > MAX_BATTERY_EFFICIENCY_VALUE);
        }

        public bool GetEntry(ref MemoryStream entry_data, int index)
        {
            bool ok = false;
            // offset is the end of the requested record. For index 2 the record is bytes 8 to 11,
            // so entries must hold at least 12 bytes.
            int offset = (index + 1) * ENTRY_SIZE;
            if (index < count && this.entries.Length >= offset)
            {
                byte[] tmp = this.entries.ToArray();
                int i = index * ENTRY_SIZE;
                // Writes from position 0 without truncating, so only the first four bytes of
                // entry_data are overwritten. On false, entry_data is left untouched.
                entry_data.Position = 0;
                entry_data.Write(tmp, i, ENTRY_SIZE);
                ok = true;
            }
            return (ok);
        }
    }
}
