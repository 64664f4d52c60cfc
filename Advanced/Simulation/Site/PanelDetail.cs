/*
 * Persistent XPO record of a panel's network id, type, loop count, protocol and panel zone, with a
 * default and a session-bound constructor.
 */
using System;
using Advanced.Domain;
using DevExpress.Xpo;

namespace Advanced.Simulation.Site
{
    public class PanelDetail : XPObject
    {
        public Int32 NetworkId { get; set; }
        public Int32 PanelType { get; set; }
        public Int32 NumberOfLoops { get; set; }
	    public Int32 Protocol { get; set; } 	  
        public UInt16 PanelZone { get; set; }

        public PanelDetail()
        {
        }

        public PanelDetail(Session session) : base(session) { }

    }
}
