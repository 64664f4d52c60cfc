/*
 * Top-level export container holding a site's zones; XmlSerializer writes them as Zones/Zone
 * elements.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace ServiceTool.TransferObjects
{
    [Serializable()]
    public class ExportSiteAsZonesTO
    {
        /// <summary>
        /// Initialized here, so the parameterless constructor leaves an empty list; the other
        /// constructor replaces it with the caller's own list reference.
        /// </summary>
        private List<ExportZoneTO> zones = new List<ExportZoneTO>();
        [XmlArray("Zones"), XmlArrayItem("Zone", typeof(ExportZoneTO))]
        public List<ExportZoneTO> Zones
        {
            get { return zones; }
            set { zones = value; }
        }

        public ExportSiteAsZonesTO()
        {
        }

        public ExportSiteAsZonesTO(List<ExportZoneTO> zones)
        {
            this.zones = zones;
        }
    }
}
