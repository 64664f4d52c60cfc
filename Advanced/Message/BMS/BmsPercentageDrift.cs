/*
 * Asks for percentage drift readings of one point and stores each reading from the reply as one
 * byte. The two-argument constructor sets Count to the ten entries requested, and PrepareToSend
 * writes that count into the request. Receive replaces Count with the number of bytes actually
 * received, which then bounds GetEntry.
 */
using System;
using System.IO;

namespace Advanced.Message.BMS
{
	/// <summary>
	/// Creates a message with the percentage drift data of a point.
	/// </summary>
	public class BmsPercentageDrift
	{
		#region "Class domain"
		public const byte MessageId = 93;
		public const byte ResponseId = 35;

		private const byte NumberOfEntriesToRead = 10;

		private byte network_id;
		private UInt16 point_index;
		private byte count;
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
		#endregion

		#region "Public methods"

		public BmsPercentageDrift()
		{
		}

		public BmsPercentageDrift(byte network_id, UInt16 point_index)
		{
			this.network_id = network_id;
			this.point_index = point_index;
			this.count = NumberOfEntriesToRead;
		}

		public BmsPercentageDrift(MemoryStream data)
		{
			this.Receive(data);
		}

		#endregion

		#region "Interface"

		public void PrepareToSend(ref AdvancedBmsMessage message)
		{
			message.Data.WriteByte(MessageId);
			// Length byte 6 counts the id, itself, the network id, the two point-index bytes and
			// the count.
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
			// Count is the smaller of the announced count and the bytes after offset 6: an
			// announced 10 with a 12-byte buffer keeps 6 entries.
			count = (byte)Math.Min(temp[5], temp.Length - 6);
			for (index = 0; index < count; index++)
			{
				entries.Write(temp, 6 + index, 1);
			}
		}

		/// <summary>
		/// Appends the single byte at index to entry_data. When index is at or past Count it writes
		/// nothing and returns false.
		/// </summary>
		public bool GetEntry(ref MemoryStream entry_data, int index)
		{
			bool valid = index < count;
			byte[] temp = entries.ToArray();

			if (index < count)
			{
				entries.Position = index;
				entry_data.Write(temp, index, 1);
			}
			return valid;
		}

		#endregion
	}
}
