/*
 * Carries a zone's ids, number and text as a serializable object, linked to the Zone domain type
 * by DomainObject so TOHelper can find and map it. The reflection helpers pair members by property
 * name, so only ZoneId, SiteId, NodeId, NetworkId, Number and Text take part. The expanded flag is
 * set only by the constructors and has no property, so those helpers never touch it, and
 * XmlSerializer, which writes only public members, leaves it out of SiteTO's Zones list.
 */
using System;
using ServiceTool.DataAccess;
using ServiceTool.TransferObjects;
using ServiceTool.Domain;
using System.Xml.Serialization;

namespace ServiceTool.TransferObjects
{
    [Serializable]
    [DomainObject(typeof(Zone))]
    public class ZoneTO
    {
        private int zone_id;
        private int site_id;
        private int node_id;
        private int network_id;
        /// <summary>
        /// A ushort holds 0 to 65535; filling it from a larger column value through TOHelper throws
        /// OverflowException.
        /// </summary>
        private ushort number;
        private string text;
        private bool expanded;

        public int ZoneId
        {
            set
            {
                zone_id = value;
            }

            get
            {
                return zone_id;
            }
        }

        public int SiteId
        {
            set
            {
                site_id = value;
            }

            get
            {
                return site_id;
            }
        }

        public int NodeId
        {
            set
            {
                node_id = value;
            }

            get
            {
                return node_id;
            }
        }

        public int NetworkId
        {
            get
            {
                return network_id;
            }

            set
            {
                network_id = value;
            }
        }

        public ushort Number
        {
            get
            {
                return number;
            }

            set
            {
                number = value;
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

        /// <summary>
        /// XmlSerializer needs this parameterless constructor to read Zone elements in SiteTO; all
        /// fields keep their defaults.
        /// </summary>
        public ZoneTO()
        {

        }

        /// <summary>
        /// The ids stay 0, and expanded is set to false, its default, which matches the
        /// three-argument constructor called with false.
        /// </summary>
        public ZoneTO(ushort number, string text)
        {
            this.number = number;
            this.text = text;
            this.expanded = false;
        }

        public ZoneTO(ushort number, string text, bool expanded)
        {
            this.number = number;
            this.text = text;
            this.expanded = expanded;
        }
    }
}
