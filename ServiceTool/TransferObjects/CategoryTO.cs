/*
 * Carries one category's values, a Guid id, an int Colour, Title, Description and Filename, and is
 * tagged with DomainObject naming the Category domain type.
 */
using System;

using ServiceTool.Domain;

namespace ServiceTool.TransferObjects
{
    /// <summary>
    /// No constructor is declared, so CategoryId starts as Guid.Empty and every string starts null
    /// until set.
    /// </summary>
    [DomainObject (typeof(Category))]
    public class CategoryTO
    {
        #region Fields

        private Guid category_id;
        private int colour;
        private string title;
        private string description;
        private string filename;
        
        #endregion Fields

        #region Properties

        public Guid CategoryId
        {
            get { return category_id; }
            set { category_id = value; }
        }

        /// <summary>
        /// Colour is held as a plain int; nothing here converts it to a colour type.
        /// </summary>
        public int Colour
        {
            get { return colour; }
            set { colour = value; }
        }

        public string Title
        {
            get { return title; }
            set { title = value; }
        }

        public string Description
        {
            get { return description; }
            set { description = value; }
        }

        public string Filename
        {
            get { return filename; }
            set { filename = value; }
        }
        
        #endregion Properties
    }
}
