/*
 * XML root for a category file, wrapping a list of categories written as Categories/Category
 * elements.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;

namespace ServiceTool.TransferObjects
{
    [Serializable()]
    [XmlRoot("CategoryFile")]
    public class CategoryFileTO
    {
        #region Fields

        private List<CategoryTO> categories;

        #endregion Fields

        #region Properties
        [XmlArray("Categories"), XmlArrayItem("Category", typeof(CategoryTO))]
        public List<CategoryTO> Categories
        {
            get { return categories; }
            set { categories = value; }
        }

        #endregion Properties

        #region Constructor

        /// <summary>
        /// Starts with an empty list so Categories is not null after default construction, which is
        /// the constructor XmlSerializer uses.
        /// </summary>
        public CategoryFileTO()
	    {
            categories = new List<CategoryTO>();
	    }

        /// <summary>
        /// Keeps the caller's list reference, so changes to that list show through Categories; a
        /// null argument leaves Categories null.
        /// </summary>
        public CategoryFileTO(List<CategoryTO> categories)
        {
            this.categories = categories;
        }

        #endregion Constructor
    }
}
