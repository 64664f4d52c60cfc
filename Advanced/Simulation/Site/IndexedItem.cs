/*
 * Persistent XPO tree node: each item has at most one parent and owns child items through the
 * self-referencing "ParentChild" association, plus its own point and zone collections. Both
 * constructors set OffNormal to false.
 */
using System;
using DevExpress.Xpo;
using Advanced.Domain;

namespace Advanced.Simulation.Site
{
    public class IndexedItem : XPObject
    {
        public Byte Number { get; set; }

        public String Name { get; set; }

        public Boolean OffNormal { get; set; }

        /// <summary>
        /// Both ends carry the name "ParentChild", which is how XPO pairs Parent with Children.
        /// </summary>
        [Association("ParentChild")]
        public IndexedItem Parent
        {
            get { return GetPropertyValue<IndexedItem>("Parent"); }
            set { SetPropertyValue<IndexedItem>("Parent", value); }
        }

        /// <summary>
        /// Aggregated makes XPO delete the children along with their parent.
        /// </summary>
        [Association("ParentChild"), Aggregated]
        public XPCollection<IndexedItem> Children
        {
            get { return GetCollection<IndexedItem>("Children"); }
        }

        public byte ProductCode { get; set; }
        public byte Protocol { get; set; }
        public byte Sector{ get; set; }
        public ushort PanelZone { get; set; }

        [Aggregated, Association("ItemPoints", typeof(PointDetail))]
        public XPCollection Points
        {
            get { return GetCollection("Points"); }
        }
        /// <summary>
        /// Paired with ZoneDetail.Items, so a zone can belong to several items.
        /// </summary>
        [Association("ItemZones", typeof(ZoneDetail)), Aggregated]
        public XPCollection Zones
        {
            get { return GetCollection("Zones"); }
        }


        public IndexedItem()
        {
            OffNormal = false;
        }

        public IndexedItem(Session session)
            : base(session)
        {
            OffNormal = false;
        }
    }
}
