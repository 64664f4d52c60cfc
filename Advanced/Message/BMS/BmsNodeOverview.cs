/*
 * Requests a node overview with a two-byte message and decodes the reply from fixed offsets into
 * node, status, product, revision and point-count fields. Receive reads bytes 2 through 11, so the
 * reply must hold at least 12 bytes. Bytes 0 and 1 are not decoded.
 */
using System;
using System.IO;
namespace Advanced.Message.BMS
{
	/// <summary>
	/// Summary description for BmsNodeOverview.
	/// </summary>
	public class BmsNodeOverview
	{
		public const byte MessageId = 48;
		public const byte ResponseId = 19;
		private byte node_id;
		private byte access_level;
		private UInt16 status_check;
		private byte next_node_id;
		private byte product_code;
		private byte minor_software_revision;
		private byte major_software_revision;
		private UInt16 quantity_points_in_use;

		#region "Property Utils"
		public byte NodeId
		{
			get { return node_id; }
			set { node_id = value; }
		}

		public byte AccessLevel
		{
			get { return access_level; }
			set { access_level = value; }
		}

		public UInt16 StatusCheck
		{
			get { return status_check; }
			set { status_check = value; }
		}

		public byte NextNodeId
		{
			get { return next_node_id; }
			set { next_node_id = value; }
		}

		public byte ProductCode
		{
			get { return product_code; }
			set { product_code = value; }
		}

		public byte MinorSoftwareRevision
		{
			get { return minor_software_revision; }
			set { minor_software_revision = value; }
		}

		public byte MajorSoftwareRevision
		{
			get { return major_software_revision; }
			set { major_software_revision = value; }
		}

		public UInt16 QuantityPointsInUse
		{
			get { return quantity_points_in_use; }
			set { quantity_points_in_use = value; }
		}
		#endregion

		#region "Method Utils"
		#endregion

		#region "Class Methods"
		public BmsNodeOverview()
		{
		}

		/// <summary>
		/// Builds the object straight from a received reply; see Receive for the layout it needs.
		/// </summary>
		public BmsNodeOverview(MemoryStream data)
		{
			this.Receive(data);
		}
		#endregion

		#region "Interface Methods"

		public void PrepareToSend(ref AdvancedBmsMessage message)
		{
			message.Data.WriteByte(MessageId);
			// Length byte 2 covers the id and itself, and nothing else comes before the closing
			// 0xF0.
			message.Data.WriteByte(2);
			message.Data.WriteByte(0xF0);
		}

		public void Receive(MemoryStream data)
		{
			byte[] temp = data.ToArray();
			node_id = temp[2];
			access_level = temp[3];
			// Two-byte fields arrive low byte first: temp[4] = 0x34 and temp[5] = 0x12 give
			// 0x1234, or 4660.
			status_check = Convert.ToUInt16((temp[5] << 8) + temp[4]);
			next_node_id = temp[6];
			product_code = temp[7];
			minor_software_revision = temp[8];
			major_software_revision = temp[9];
			quantity_points_in_use = Convert.ToUInt16((temp[11] << 8) + temp[10]);
		}
		#endregion
	}
}
