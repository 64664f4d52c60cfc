/*
 * Holds one node of a site: its ids, NetworkId, Name, product code and version, a Timestamp
 * string, an int Handle, an Expanded flag, and three child lists of points, log entries and
 * history entries, each written as an XML array. Five constructors set different subsets; the
 * parameterless one, which XmlSerializer uses, creates all three lists, while the two that take a
 * points list create neither of the other two.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

using ServiceTool.Domain;

namespace ServiceTool.TransferObjects
{
    [Serializable()]
    [DomainObject(typeof(Node))]
    public class NodeTO
    {
        #region fields

        private int node_id;
        private int site_id;
        private ushort network_id;
        private string name;
        private ushort product_code;

        private string product_version;

        private List<PointTO> points;
        private List<LogEntryTO> log_entries;
        private List<HistoryEntryTO> history_entries;

        /// <summary>
        /// Kept as a string; nothing here parses or checks its format.
        /// </summary>
        private string timestamp;

        private int handle;
        
        /// <summary>
        /// False in every constructor except the last, which takes it as a parameter.
        /// </summary>
        private bool expanded;

        #endregion fields

        #region properties

        public int NodeId
        {
            get { return node_id; }
            set { node_id = value; }
        }

        public int SiteId
        {
            get { return site_id; }
            set { site_id = value; }
        }

        public ushort NetworkId
        {
            get { return network_id; }
            set { network_id = value; }
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public ushort ProductCode
        {
            get { return product_code; }
            set { product_code = value; }
        }

        public string ProductVersion
        {
            get { return product_version; }
            set { product_version = value; }
        }

        [XmlArray("Points"), XmlArrayItem("Point", typeof(PointTO))]
        public List<PointTO> Points
        {
            get { return points; }
            set { points = value; }
        }

        public bool Expanded
        {
            get { return expanded; }
            set { expanded = value; }
        }

        public string Timestamp
        {
            get { return timestamp; }
            set { timestamp = value; }
        }

        public int Handle
        {
            get { return handle; }
            set { handle = value; }
        }

        [XmlArray("LogEntries"), XmlArrayItem("LogEntry", typeof(LogEntryTO))]
        public List<LogEntryTO> LogEntries
        {
            get { return log_entries; }
            set { log_entries = value; }
        }

        [XmlArray("HistoryEntries"), XmlArrayItem("HistoryEntry", typeof(HistoryEntryTO))]
        public List<HistoryEntryTO> HistoryEntries
        {
            get { return history_entries; }
            set { history_entries = value; }
        }

        #endregion properties

        #region constructors

        /// <summary>
        /// Leaves node_id at 0 and creates empty Points, LogEntries and HistoryEntries lists.
        /// </summary>
        public NodeTO()
        {
            points = new List<PointTO>();
            log_entries = new List<LogEntryTO>();
            history_entries = new List<HistoryEntryTO>();
            expanded = false;
        }

        /// <summary>
        /// Sets node_id to -1 instead of 0; e.g. new NodeTO(12, "A") gives NodeId -1, NetworkId 12
        /// and empty lists, whereas the parameterless constructor gives NodeId 0.
        /// </summary>
        public NodeTO(ushort network_id, string name)
        {
            node_id = -1;
            this.network_id = network_id;
            this.name = name;

            points = new List<PointTO>();
            log_entries = new List<LogEntryTO>();
            history_entries = new List<HistoryEntryTO>();
            expanded = false;
        }

        /// <summary>
        /// Takes the id from the caller and creates all three lists empty.
        /// </summary>
        public NodeTO(int node_id, ushort network_id, string name)
        {
            this.node_id = node_id;
            this.network_id = network_id;
            this.name = name;

            points = new List<PointTO>();
            log_entries = new List<LogEntryTO>();
            history_entries = new List<HistoryEntryTO>();
            expanded = false;
        }

        /// <summary>
        /// Stores the caller's points reference as given and leaves log_entries and history_entries
        /// null, so LogEntries and HistoryEntries need assigning before items are added to them.
        /// </summary>
        public NodeTO(int node_id, ushort network_id, string name, List<PointTO> points)
        {
            this.node_id = node_id;
            this.network_id = network_id;
            this.name = name;

            this.points = points;
            expanded = false;
        }

        /// <summary>
        /// Same as the four-argument form but takes Expanded from the caller; LogEntries and
        /// HistoryEntries are again null.
        /// </summary>
        public NodeTO(int node_id, ushort network_id, string name, List<PointTO> points, bool expanded)
        {
            this.node_id = node_id;
            this.network_id = network_id;
            this.name = name;

            this.points = points;
            this.expanded = expanded;
        }

        #endregion constructors
    }
}
