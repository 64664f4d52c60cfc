/*
 * Builds a request for a range of event-log slots and decodes the reply into header fields plus a
 * buffer of 16-byte entries. PrepareToSend writes the id, a length byte, the little-endian start
 * slot and the maximum count. Receive fills the fields from fixed offsets and copies whole entries
 * into Entries. GetEntry then hands those entries out one at a time, so Receive must run before
 * GetEntry reads Entries and Count.
 */
using System;
using System.IO;
namespace Advanced.Message.BMS
{
	/// <summary>
	/// Summary description for BmsEventLogSlots.
	/// </summary>
	public class BmsEventLogSlots
	{
		public const byte MessageId = 52;
		public const byte ResponseId = 24;
		private UInt16 log_size;
		private UInt16 event_slot;
		private UInt16 elapsed_events;
		private UInt16 start_slot;
		private byte max_count;
		private byte count;
		private MemoryStream entries;
		
		#region "Property Utils"
		
		public UInt16 LogSize
		{
			get { return log_size; }
			set { log_size = value; }
		}

		public UInt16 EventSlot
		{
			get { return event_slot; }
			set { event_slot = value; }
		}

		public UInt16 ElapsedEvents
		{
			get { return elapsed_events; }
			set { elapsed_events = value; }
		}

		public UInt16 StartSlot
		{
			get { return start_slot; }
			set { start_slot = value; }
		}

		public byte MaxCount
		{
			get { return max_count; }
			set { max_count = value; }
		}

		public byte Count
		{
			get { return count; }
			set { count = value; }
		}

		public MemoryStream Entries
		{
			get { return entries; }
			set { entries = value; }
		}

		#endregion

		#region "Method Utils"
		#endregion

		#region "Class Methods"

		public BmsEventLogSlots(UInt16 start_slot, byte max_count)
		{
			this.start_slot = start_slot;
			this.max_count = max_count;
		}

		public BmsEventLogSlots(MemoryStream data)
		{
			this.Receive(data);
		}

		/// <summary>
		/// Appends the 16 bytes of entry index to entry_data and returns true. For an index at or
		/// past Count it writes nothing and returns false. Index must not be negative.
		/// </summary>
		public bool GetEntry(ref MemoryStream entry_data, int index)
		{
			bool valid = index < count;
			byte[] temp = entries.ToArray();

			if (index < count)
			{
				entries.Position = index * 16;
				entry_data.Write(temp, index * 16, 16);
			}
			return valid;
		}

		#endregion

		#region "Interface Methods"

		public void PrepareToSend(ref AdvancedBmsMessage message)
		{
			message.Data.WriteByte(MessageId);
			// Length byte 5 counts the bytes written before 0xF0, including the id and itself.
			message.Data.WriteByte(5);
			message.Data.WriteByte(Convert.ToByte(start_slot % 0x100));
			message.Data.WriteByte(Convert.ToByte(start_slot / 0x100));
			message.Data.WriteByte(max_count);

			message.Data.WriteByte(0xF0);
		}

		public void Receive(MemoryStream data)
		{
			entries = new MemoryStream();
			int index;
			byte[] temp = data.ToArray();
			log_size = Convert.ToUInt16((temp[3] << 8) + temp[2]);
			event_slot = Convert.ToUInt16((temp[5] << 8) + temp[4]);
			elapsed_events = Convert.ToUInt16((temp[7] << 8) + temp[6]);
			start_slot = Convert.ToUInt16((temp[9] << 8) + temp[8]);
			// Count is capped by the entries actually present: with temp[10] = 5 and a 59-byte
			// buffer, (59 - 11) / 16 = 3 entries are copied.
			count = (byte)Math.Min(temp[10], (temp.Length - 11) / 16);
			for (index = 0; index < count; index++)
			{
				entries.Write(temp, 11 + index * 16, 16);
				Console.WriteLine();
			}
		}
		#endregion
	}
}
