/*
 * A persistent XPO object that stores three numbers: a byte node id, a 16-bit zone and a byte
 * loop.
 */
using System;
using System.Net.Sockets;
using System.Xml.Serialization;
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using Advanced.Data;

namespace Advanced.Simulation.Site 
{
	public class OffNormalDetail : XPObject
	{
		#region Properties

		public byte NodeId { get; set; }
		public UInt16 Zone { get; set; }
		public byte Loop { get; set; }

		#endregion

		#region Constructors

		public OffNormalDetail() { }
		/// <summary>
		/// Attaches the new object to the given XPO session, which loads and saves it.
		/// </summary>
		public OffNormalDetail(Session session) : base(session) { }

		#endregion
	}
}
