/*
 * Requests the text of a zone by number and decodes the zone number and text from the reply.
 */
using System;
using System.IO;

namespace Advanced.Message.BMS
{
	/// <summary>
	/// Summary description for BmsZoneText.
	/// </summary>
	public class BmsZoneText
	{
		#region "Class domain"
		public const byte MessageId = 40;
		public const byte ResponseId = 13;

		private UInt16 number;
		private string text;

		public UInt16 Number
		{
			get { return number; }
			set { number = value; }
		}

		public string Text
		{
			get { return text; }
			set { text = value; }
		}
		#endregion
		
		#region "Public methods"

		public BmsZoneText()
		{
		}

		public BmsZoneText(UInt16 number)
		{
			this.number = number;
		}

		public BmsZoneText(UInt16 number, string text)
		{
			this.number = number;
			this.text = text;
		}

		public BmsZoneText(MemoryStream data)
		{
			this.Receive(data);
		}
		#endregion

		#region "Interface"

		public void PrepareToSend(ref AdvancedBmsMessage message)
		{
			message.Data.WriteByte(MessageId);
			// Length byte 4 counts the id, itself and the two zone-number bytes, which go out low
			// byte first.
			message.Data.WriteByte(4);
			message.Data.WriteByte(Convert.ToByte(number % 0x100));
			message.Data.WriteByte(Convert.ToByte(number / 0x100));
			message.Data.WriteByte(0xF0);
		}

		public void Receive(MemoryStream data)
		{
			int index;
			byte[] temp = data.ToArray();

			// Zone number is little-endian at offsets 2 and 3.
			number = Convert.ToUInt16((temp[3] << 8) + temp[2]);
			text = "";
			// Text runs from offset 4 to the first zero byte or the end of the buffer, so a reply
			// with no terminating zero still yields all the remaining bytes.
			for (index = 4; index < temp.Length && temp[index] != 0; index++)
			{
				text = text + (Convert.ToChar(temp[index])).ToString();
			}
		}
		#endregion
	}
}
