/*
 * Persistent XPO record of one point: location ids, device kind flags, measurement and state
 * bytes, and a 32-bit equivalent zone condition that is also kept split into two 16-bit halves.
 * Each point belongs to at most one IndexedItem through the Item reference.
 */
using System;
using Advanced.Domain;
using DevExpress.Xpo;

namespace Advanced.Simulation.Site
{
    public class PointDetail : XPObject
    {
        public UInt16 PointIndex {get; set;}
        public Byte NodeId {get; set;}
        public Byte SectorId { get; set; } 		
        public Byte Loop { get; set; }	
        public Byte Address { get; set; }	
        public Byte SubAddress { get; set; }	
        public Byte DetectorNumber { get; set; }	
        public String LocationText { get; set; }	
        public ushort Zone { get; set; }
        public Boolean InputDevice { get; set; }	
        public Boolean OutputDevice { get; set; }	
        public Boolean AnalogDevice { get; set; }	
        public Byte Action { get; set; }	
        public Byte Measurement { get; set; }	
        public Byte State { get; set; }
        public Byte VisibleState { get; set; }	
        public Boolean Enabled { get; set; }	
        public Byte BaseMeasurement { get; set; }	
	    public UInt16 Properties { get; set; } 		

        /// <summary>
        /// The backing field is written only through SetEquivalentZoneCondition, so the two word
        /// properties follow every change made via the public setter.
        /// </summary>
        private UInt32 equivalentZoneCondition;

        public UInt32 EquivalentZoneCondition
        {
            get { return equivalentZoneCondition; }
            set { SetEquivalentZoneCondition(value); }
        }		
        public Int32 EquivalentZoneConditionLowerWord { get; set; }
        public Int32 EquivalentZoneConditionUpperWord { get; set; } 

        /// <summary>
        /// Reference end of "ItemPoints", paired with the IndexedItem.Points collection.
        /// </summary>
        [Association("ItemPoints")]
        public IndexedItem Item;

        public PointDetail(){
            
            }

        public PointDetail(Session session) : base(session) { }

        /// <summary>
        /// Keeps the three values in step: for 0x80010002 the lower word becomes 2 and the upper
        /// word 0x8001, that is 32769. Writing either word property directly leaves the full value
        /// unchanged.
        /// </summary>
        private void SetEquivalentZoneCondition(UInt32 value) {
            equivalentZoneCondition = value;
            EquivalentZoneConditionLowerWord = (Int32)value & 0x0000ffff;
            EquivalentZoneConditionUpperWord = (Int32)((value & 0xffff0000) >> 16);
        }
    }
}
