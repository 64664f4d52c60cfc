/*
 * Asks for history records of one point and keeps the records from the reply as 29-byte blocks.
 * The two-argument constructor requests two records, and PrepareToSend writes that request.
 * Receive rebuilds Entries and sets Count to the whole records actually present, which GetEntry
 * then uses as its bound. Receive sets only the network id, point index, count and Entries; it
 * does not set the per-record fields.
 */
using System;
using System.IO;

namespace Advanced.Message.BMS
{
	/// <summary>
	/// Creates a message with the history data of a point.
	/// </summary>
	public class BmsPointHistory
	{
		#region "Class domain"
		public const byte MessageId = 92;
		public const byte ResponseId = 34;

		/// <summary>
		/// Byte length of one history record, both in the reply and in Entries.
		/// </summary>
		private const byte SizeOfHistoryEntry = 29;
		private const byte NumberOfEntriesToRead = 2;

		private byte network_id;
		private UInt16 point_index;
		private byte count;
		private bool in_use;
		private byte loop;
		private byte address;
		private byte sub_address;
		private byte measurement;
		private UInt32 creation_time_date;
		private UInt32 last_input_activated_time_date;
		private UInt32 last_output_activated_time_date;
		private UInt32 last_test_time_date;
		private UInt32 last_disable_time_date;
		private UInt32 last_enable_time_date;
		private MemoryStream entries;
		#endregion

		#region "Properties"
		public byte NetworkId
		{
			get { return network_id; }
			set { network_id = value; }
		}

		public UInt16 PointIndex
		{
			get { return point_index; }
			set { point_index = value; }
		}

		public byte Count
		{
			get { return count; }
			set { count = value; }
		}

		public bool InUse
		{
			get { return in_use; }
			set { in_use = value; }
		}

		public byte Loop
		{
			get { return loop; }
			set { loop = value; }
		}

		public byte Address
		{
			get { return address; }
			set { address = value; }
		}

		public byte SubAddress
		{
			get { return sub_address; }
			set { sub_address = value; }
		}

		public byte Measurement
		{
			get { return measurement; }
			set { measurement = value; }
		}

		public UInt32 CreationTimeDate
		{
			get { return creation_time_date; }
			set { creation_time_date = value; }
		}

		public UInt32 LastInputActivatedTimeDate
		{
			get { return last_input_activated_time_date; }
			set { last_input_activated_time_date = value; }
		}

		public UInt32 LastOutputActivatedTimeDate
		{
			get { return last_output_activated_time_date; }
			set { last_output_activated_time_date = value; }
		}

		public UInt32 LastTestTimeDate
		{
			get { return last_test_time_date; }
			set { last_test_time_date = value; }
		}

		public UInt32 LastDisableTimeDate
		{
			get { return last_disable_time_date; }
			set { last_disable_time_date = value; }
		}

		public UInt32 LastEnableTimeDate
		{
			get { return last_enable_time_date; }
			set { last_enable_time_date = value; }
		}
		#endregion

		#region "Public methods"
		public BmsPointHistory()
		{
		}

		public BmsPointHistory(byte network_id, UInt16 point_index)
		{
			this.network_id = network_id;
			this.point_index = point_index;
			this.count = NumberOfEntriesToRead;
		}

		public BmsPointHistory(MemoryStream data)
		{
			this.Receive(data);
		}
		#endregion

		#region "Interface"

		public void PrepareToSend(ref AdvancedBmsMessage message)
		{
			message.Data.WriteByte(MessageId);
			// Length byte 6 counts the id, itself, the network id, the two point-index bytes and
			// the count. The fixed 0xF0 follows.
			message.Data.WriteByte(6);
			message.Data.WriteByte(Convert.ToByte(network_id));
			message.Data.WriteByte(Convert.ToByte(point_index % 0x100));
			message.Data.WriteByte(Convert.ToByte(point_index / 0x100));
			message.Data.WriteByte(count);
			message.Data.WriteByte(0xF0);
		}

		public void Receive(MemoryStream data)
		{
			int index;
			byte[] temp = data.ToArray();
			entries = new MemoryStream();

			network_id = temp[2];
			point_index = Convert.ToUInt16((temp[4] << 8) + temp[3]);
			// Only whole records are kept: an announced 2 with a 64-byte buffer gives (64 - 6) /
			// 29 = 2, but a 50-byte buffer gives 44 / 29 = 1.
			count = (byte)Math.Min(temp[5], (temp.Length - 6) / SizeOfHistoryEntry);
			// Record n is copied from offset 6 + 29n, so record 1 starts at offset 35.
			for (index = 0; index < count; index++)
				entries.Write(temp, 6 + (index * SizeOfHistoryEntry), SizeOfHistoryEntry);
		}

		/// <summary>
		/// Appends record index to entry_data: 29 bytes from offset index × 29 of Entries. For an
		/// index at or past Count it writes nothing and returns false. Receive must have run first,
		/// since it is the only place Entries is created.
		/// </summary>
		public bool GetEntry(ref MemoryStream entry_data, int index)
		{
			bool valid = index < count;
			byte[] temp = entries.ToArray();

			if (index < count)
			{
				entries.Position = (index * SizeOfHistoryEntry);
				entry_data.Write(temp, (index * SizeOfHistoryEntry), SizeOfHistoryEntry);
			}

			return valid;
		}
		#endregion
	}
}
