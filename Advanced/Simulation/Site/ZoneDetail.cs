/*
 * Persistent XPO record of a zone: number, name, state, node id and magic number.
 */
using System;
using Advanced.Simulation.Site;
using Advanced.Domain;
using DevExpress.Xpo;

namespace Advanced.Simulation.Site
{
    public class ZoneDetail : XPObject
    {
        public UInt16 Number { get; set; }
        public string Name { get; set; }
        public uint State { get; set; }
        public byte NodeId { get; set; }
        public UInt16 MagicNumber { get; set; }

        /// <summary>
        /// Collection end paired with IndexedItem.Zones; with collections on both sides, XPO treats
        /// "ItemZones" as many-to-many.
        /// </summary>
        [Association("ItemZones", typeof(IndexedItem))]
        public XPCollection Items
        {
            get { return GetCollection("Items"); }
        }

        public ZoneDetail()
        {
        }

        public ZoneDetail(Session session) : base(session) { }
    }
}
