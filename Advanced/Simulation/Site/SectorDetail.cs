/*
 * Persistent XPO record of a sector id plus keys and accept bytes; unlike the other site records
 * it has only a parameterless constructor.
 */
using System;
using DevExpress.Xpo;
using Advanced.Domain;

namespace Advanced.Simulation.Site
{
    public class SectorDetail : XPObject 
    {
        public int SectorId { get; set; } 		
	    public Byte Keys { get; set; } 			
	    public Byte AcceptLSB {	get; set; }
	    public Byte AcceptMSB {	get; set; }

        public SectorDetail()
        {
        }
    }
}
