/*
 * XML root, element MyHistories, wrapping a list of HistoryEntryTO written as
 * HistoryEntries/HistoryEntry.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;

namespace ServiceTool.TransferObjects
{
    [Serializable()]
    [XmlRoot("MyHistories")]
    public class HistoryEntriesTO
    {
        #region Fields

        /// <summary>
        /// No constructor creates this list, so HistoryEntries is null until assigned.
        /// </summary>
        private List<HistoryEntryTO> history_entries;

        #endregion Fields

        #region Properties
        [XmlArray("HistoryEntries"), XmlArrayItem("HistoryEntry", typeof(HistoryEntryTO))]
        public List<HistoryEntryTO> HistoryEntries
        {
            get { return history_entries; }
            set { history_entries = value; }
        }

        #endregion Properties
    }
}
