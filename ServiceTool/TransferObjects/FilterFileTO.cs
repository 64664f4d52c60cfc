/*
 * XML root for a saved filter file holding a list of FilterTO written as Filters/Filter elements.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using Advanced.Types;

namespace ServiceTool.TransferObjects
{
    [Serializable()]
    [XmlRoot("FilterFile")]
    [XmlInclude(typeof(IndexedValue))]
    public class FilterFileTO
    {
        #region Fields

        private List<FilterTO> filters;

        #endregion Fields

        #region Properties
        [XmlArray("Filters"), XmlArrayItem("Filter", typeof(FilterTO))]
        public List<FilterTO> Filters
        {
            get { return filters; }
            set { filters = value; }
        }

        #endregion Properties

        #region Constructor

        /// <summary>
        /// Begins with an empty filter list rather than null.
        /// </summary>
        public FilterFileTO()
	    {
            filters = new List<FilterTO>();
	    }

        /// <summary>
        /// Stores the given list reference as is, null included.
        /// </summary>
        public FilterFileTO(List<FilterTO> filters)
        {
            this.filters = filters;
        }

        #endregion Constructor
    }
}
