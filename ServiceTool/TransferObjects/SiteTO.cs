/*
 * Holds one site with its nodes, zones and categories, shaped for XML serialization with Site as
 * the root element and each list written inside a wrapper element. The constructors keep the list
 * references they are given without copying them, so later changes the caller makes to those lists
 * show up in the site. The checksum field is filled once at construction and is not exposed
 * through any property.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using ServiceTool.DataAccess;
using ServiceTool.Domain;
using ServiceTool.TransferObjects;

namespace ServiceTool.TransferObjects
{
    [Serializable]
    [XmlRoot("Site")]
    [DomainObject(typeof(Site))]
    public class SiteTO
    {
        private int site_id;
        private string text;
        /// <summary>
        /// Only read and written through the Dirty property; no member of this class changes it.
        /// </summary>
        private bool dirty;
        private List<NodeTO> nodes;
        private List<ZoneTO> zones;
        private List<CategoryTO> categories;
        private int checksum;

        public int SiteId
        {
            get
            {
                return site_id;
            }
            set
            {
                site_id = value;
            }
        }
        public string Text
        {
            get
            {
                return text;
            }
            set
            {
                text = value;
            }
        }
        public bool Dirty
        {
            get
            {
                return dirty;
            }
            set
            {
                dirty = value;
            }
        }
        [XmlArray("Nodes")]
        [XmlArrayItem("Node", typeof(NodeTO))]
        public List<NodeTO> Nodes
        {
            get
            {
                return nodes;
            }
            set
            {
                nodes = value;
            }
        }

        [XmlArray("Zones")]
        [XmlArrayItem("Zone", typeof(ZoneTO))]
        public List<ZoneTO> Zones
        {
            get
            {
                return zones;
            }
            set
            {
                zones = value;
            }
        }

        /// <summary>
        /// Unlike Nodes and Zones, each item here is also named Categories, so the XML holds
        /// Categories elements nested inside a Categories wrapper.
        /// </summary>
        [XmlArray("Categories")]
        [XmlArrayItem("Categories", typeof(CategoryTO))]
        public List<CategoryTO> Categories
        {
            get
            {
                return categories;
            }
            set
            {
                categories = value;
            }
        }

        /// <summary>
        /// XmlSerializer needs a parameterless constructor to read a Site element; all three lists
        /// stay null until the serializer or a caller fills them.
        /// </summary>
        public SiteTO()
        {

        }

        /// <summary>
        /// Leaves categories null, so code reading Categories from a site built this way has to
        /// expect null.
        /// </summary>
        public SiteTO(string text, List<NodeTO> nodes, List<ZoneTO> zones)
        {
            this.text = text;
            this.nodes = nodes;
            this.zones = zones;
            checksum = CalculateCRC();
        }

        public SiteTO(string text, List<NodeTO> nodes, List<ZoneTO> zones, List<CategoryTO> categories)
        {
            this.text = text;
            this.nodes = nodes;
            this.zones = zones;
            this.categories = categories;
            checksum = CalculateCRC();
        }

        private int CalculateCRC()
        {

            return 0;
        }
    }
}
