/*
 * XML root, element MyLogs, wrapping a list of LogEntryTO as LogEntries/LogEntry elements.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;

namespace ServiceTool.TransferObjects
{
    [Serializable()]
    [XmlRoot("MyLogs")]
    public class LogEntriesTO
    {
        #region Fields

        /// <summary>
        /// Left null by default; LogEntries must be assigned before items can be added.
        /// </summary>
        private List<LogEntryTO> log_entries;

        #endregion Fields

        #region Properties
        [XmlArray("LogEntries"), XmlArrayItem("LogEntry", typeof(LogEntryTO))]
        public List<LogEntryTO> LogEntries
        {
            get { return log_entries; }
            set { log_entries = value; }
        }

        #endregion Properties
    }
}
