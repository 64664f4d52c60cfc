/*
 * Requests a panel name by network id and decodes the reply's id byte and the name text that
 * follows it.
 */
namespace Advanced.Message.BMS
{
	using System;
	using System.IO;

	/// <summary>
	/// Summary description for BmsPanelName.
	/// </summary>
	public class BmsPanelName
	{
		public const byte MessageId = 56;
		public const byte ResponseId = 29;
		private const byte MAX_PANEL_NAME = 33;
		private int network_id;
		private string panel_name;

		public int NetworkId
		{
			get { return network_id; }
			set { network_id = value; }
		}
		public string PanelName
		{
			get { return panel_name; }
			set { panel_name = value; }
		}

		public BmsPanelName()
		{
		}

		public BmsPanelName(MemoryStream data)
		{
			this.Receive(data);
		}

		public void PrepareToSend(ref AdvancedBmsMessage message)
		{
			message.Data.WriteByte(MessageId);
			message.Data.WriteByte(3);
			// Convert.ToByte throws OverflowException when NetworkId is outside 0 to 255.
			message.Data.WriteByte(Convert.ToByte(network_id));
			message.Data.WriteByte(0xF0);
		}

		public void Receive(MemoryStream data)
		{
			byte[] temp = data.ToArray();
			int k = 3;
			int i = 0;

			network_id = temp[2];
			// Takes up to 33 bytes after the id byte and turns each into the char of the same
			// value. Zero bytes do not end the name, and characters are appended to whatever
			// PanelName already holds.
			while (i < MAX_PANEL_NAME && k < temp.Length)
			{
				panel_name = panel_name + (Convert.ToChar(temp[k])).ToString();
				i++;
				k++;
			}
		}
	}
}
