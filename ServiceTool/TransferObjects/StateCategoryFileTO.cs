/*
 * Root object for an XML file of state categories: XmlSerializer maps a StateCategoryFile element
 * holding a StateCategories wrapper with one StateCategory element per item.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace ServiceTool.TransferObjects
{
    [Serializable]
    [XmlRoot("StateCategoryFile")]
    public class StateCategoryFileTO
    {
        private List<StateCategoryTO> state_categories;

        /// <summary>
        /// Stays null until it is set or filled by deserialization.
        /// </summary>
        [XmlArray("StateCategories")]
        [XmlArrayItem("StateCategory", typeof(StateCategoryTO))]
        public List<StateCategoryTO> StateCategories
        {
            get
            {
                return state_categories;
            }

            set
            {
                state_categories = value;
            }
        }
    }
}
