/*
 * Persistent XPO record of a network node: name, id, product code, an upload-required byte and a
 * change timestamp held as separate century-to-seconds bytes. Both constructors start ParentId at
 * 0.
 */
using System;
using DevExpress.Xpo;
using Advanced.Domain;

namespace Advanced.Simulation.Site
{
    public class SiteNode : XPObject
    {
        /// <summary>
        /// ParentId is a plain integer rather than an XPO reference, so no association links a node
        /// to its parent.
        /// </summary>
        public Int32 ParentId { get; set; }
	    public String NodeName {get; set;} 					
	    public Byte NodeId {	get; set; } 	
	    public Byte ProductCode {get; set;}				
	    public Byte Uploadrequired {	get; set; } 	
        public Byte ChangeCentury { get; set;} 
        public Byte ChangeYear { get; set;} 
        public Byte ChangeMonth { get; set;} 
        public Byte ChangeDay { get; set;} 
        public Byte ChangeHour { get; set;} 
        public Byte ChangeMinutes { get; set;} 
	    public Byte ChangeSeconds { get; set;}
        public Byte Changes { get; set; }

        public XPCollection Points
        {
            get { return GetCollection("Points"); }
        }

        public SiteNode(){
            ParentId = 0;
        }

        public SiteNode(Session session) : base(session){
            ParentId = 0;
        }
    }
}
