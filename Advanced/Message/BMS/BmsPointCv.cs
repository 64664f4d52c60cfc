/*
 * Requests the current values of one point by network id and point index and decodes the reply
 * into address, zone, state and text fields. Receive reads fixed offsets 2 through 22, then two
 * zero-terminated strings, then an optional detector number byte, so it needs at least 23 bytes.
 * Sixteen-bit fields are little-endian. The network id travels as a single byte in both
 * directions, though it is held as UInt16.
 */
using System;
using System.IO;

using Advanced.Message.Network;

namespace Advanced.Message.BMS
{
	/// <summary>
	/// Summary description for BmsPointCv.
	/// </summary>
	public class BmsPointCv
	{
		#region "Class domain"
		public const byte MessageId = 47;
		public const byte ResponseId = 18;
		#endregion

		#region "Private variables"
		private UInt16 point_index;
		private UInt16 network_id;
		private byte sector_id;
		private UInt16 zone;
		private byte measurement;
		private UInt16 properties;
		private byte action;
		private byte loop;
		private byte address;
		private byte sub_address;
		private byte detector_number;
		private UInt16 count;
		private byte visible_state;
		private UInt16 engineering_value;
		private byte state_category;
		private bool disabled;
		private byte sensitivity_mode;
		private string description;
		private string value_string;
		#endregion

		#region "Properties"
		public UInt16 PointIndex
		{
			get { return point_index; }
			set { point_index = value; }
		}
		public UInt16 NetworkId
		{
			get { return network_id; }
			set { network_id = value; }
		}
		public byte SectorId
		{
			get { return sector_id; }
			set { sector_id = value; }
		}
		public UInt16 Zone
		{
			get { return zone; }
			set { zone = value; }
		}
		public byte Measurement
		{
			get { return measurement; }
			set { measurement = value; }
		}
		public UInt16 Properties
		{
			get { return properties; }
			set { properties = value; }
		}
		public byte Action
		{
			get { return action; }
			set { action = value; }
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
		public byte DetectorNumber
		{
			get { return detector_number; }
			set { detector_number = value; }
		}
		public UInt16 Count
		{
			get { return count; }
			set { count = value; }
		}
		public byte VisibleState
		{
			get { return visible_state; }
			set { visible_state = value; }
		}
		public UInt16 EngineeringValue
		{
			get { return engineering_value; }
			set { engineering_value = value; }
		}
		public byte StateCategory
		{
			get { return state_category; }
			set { state_category = value; }
		}
		public bool Disabled
		{
			get { return disabled; }
			set { disabled = value; }
		}
		public byte SensitivityMode
		{
			get { return sensitivity_mode; }
			set { sensitivity_mode = value; }
		}
		public string Description
		{
			get { return description; }
			set { description = value; }
		}
		public string ValueString
		{
			get { return value_string; }
			set { value_string = value; }
		}
		#endregion

		#region "Public methods"

		public BmsPointCv()
		{
		}

		/// <summary>
		/// In an unchecked context the cast keeps only the low 16 bits of the int point index.
		/// </summary>
		public BmsPointCv(UInt16 network_id, int point_index)
		{
			this.network_id = network_id;
			this.point_index = (UInt16)point_index;
		}

		public BmsPointCv(MemoryStream data)
		{
			this.Receive(data);
		}
		#endregion

		#region "Interface"

		public void PrepareToSend(ref AdvancedBmsMessage message)
		{
			message.Data.WriteByte(MessageId);
			message.Data.WriteByte(5);
			// Convert.ToByte throws OverflowException for a NetworkId above 255.
			message.Data.WriteByte(Convert.ToByte(network_id));
			message.Data.WriteByte(Convert.ToByte(point_index % 0x100));
			message.Data.WriteByte(Convert.ToByte(point_index / 0x100));
			message.Data.WriteByte(0xF0);
		}

		public void Receive(MemoryStream data)
		{
			int index;
			byte[] temp = data.ToArray();

			// Point index is read low byte first: temp[2] = 0x05 and temp[3] = 0x01 give 0x0105,
			// or 261.
			point_index = Convert.ToUInt16((temp[3] << 8) + temp[2]);
			network_id = (temp[4]);
			sector_id = (temp[5]);
			zone = Convert.ToUInt16((temp[7] << 8) + temp[6]);
			measurement = (temp[8]);
			properties = Convert.ToUInt16((temp[10] << 8) + temp[9]);
			action = temp[11];
			loop = temp[12];
			address = temp[13];
			sub_address = temp[14];
			count = Convert.ToUInt16((temp[16] << 8) + temp[15]);
			visible_state = (temp[17]);
			engineering_value = Convert.ToUInt16((temp[19] << 8) + temp[18]);
			state_category = (temp[20]);
			// Any non-zero byte yields true.
			disabled = Convert.ToBoolean(temp[21]);
			sensitivity_mode = temp[22];
			// Reset so that calling Receive again on the same instance does not add to the old
			// text.
			description = "";
			// Description runs from offset 23 up to the first zero byte or the end of the buffer.
			// Each byte becomes the char of the same value.
			for (index = 23; index < temp.Length && temp[index] != 0; index++)
			{
				description = description + (Convert.ToChar(temp[index])).ToString();
			}
			// Steps past the zero byte so that ValueString starts right after it.
			index++;
			value_string = "";

			for (; index < temp.Length && temp[index] != 0; index++)
			{
				value_string = value_string + (Convert.ToChar(temp[index])).ToString();
			}
			// Skips the zero that ended ValueString, so index now points at the detector number
			// byte.
			index++;

			// Detector number is read only when that byte is not the last one in the buffer.
			// Otherwise DetectorNumber keeps its prior value.
			if (index < (temp.Length - 1))
			{
				detector_number = temp[index];
			}
		}
		#endregion
	}
}
