/*
 * Requests the product version and reads it as text from offset 2 of the reply.
 */
using System;
using System.IO;

namespace Advanced.Message.BMS
{
	/// <summary>
	/// Get the product version
	/// </summary>
	public class BmsProductVersion
	{
		public const byte MessageId = 55;
		public const byte ResponseId = 28;
		private string version_string;

		public string VersionString
		{
			get { return version_string; }
			set { version_string = value; }
		}

		public BmsProductVersion()
		{
		}

		public BmsProductVersion(MemoryStream data)
		{
			this.Receive(data);
		}

		public void PrepareToSend(ref AdvancedBmsMessage message)
		{
			message.Data.WriteByte(MessageId);
			message.Data.WriteByte(2);
			message.Data.WriteByte(0xF0);
		}

		public void Receive(MemoryStream data)
		{
			byte[] temp = data.ToArray();
			// Reads at most 22 bytes and stops early at a zero, a space or any byte above 0x7F. If
			// the first byte stops the loop, VersionString stays as it was.
			for (int i = 2, j = 0; (j < 22) && (i < temp.Length) && (temp[i] != 0) && (temp[i] != 32) && (temp[i] <= 0x7f); i++, j++)
			{
				version_string = version_string + (Convert.ToChar(temp[i])).ToString();
			}
		}
	}
}
