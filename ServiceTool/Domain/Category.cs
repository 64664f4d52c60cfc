/*
 * Holds one category row of the dbo.Categories table, with each property mapped to a column
 * through DBColumn, and can flatten itself into an object array.
 */
using System;

using ServiceTool.DataAccess;
using System.Data;

namespace ServiceTool.Domain
{
    [DBTable("Categories", "dbo")]
    public class Category
    {
        private Guid category_id;
        private int colour;
        private string title;
        private string description;
        private string filename;

        public Category() { }

        /// <summary>
        /// Sets only the title; the id, colour, description and filename keep their defaults until
        /// assigned.
        /// </summary>
        public Category(string title)
        {
            this.title = title;
        }

        /// <summary>
        /// Its DBColumn flags are (true, false, true), unlike the (true, true, false) used for the
        /// integer id columns of the other tables.
        /// </summary>
        [DBColumn("CategoryId", SqlDbType.UniqueIdentifier, true, false, true)]
        public Guid CategoryId
        {
            get
            {
                return this.category_id;
            }
            set
            {
                this.category_id = value;
            }
        }


        [DBColumn("Colour", SqlDbType.Int, true)]
        public int Colour
        {
            get
            {
                return this.colour;
            }
            set
            {
                this.colour = value;
            }
        }


        [DBColumn("Title", SqlDbType.NText, true)]
        public string Title
        {
            get
            {
                return this.title;
            }
            set
            {
                this.title = value;
            }
        }


        [DBColumn("Description", SqlDbType.NText, true)]
        public string Description
        {
            get
            {
                return this.description;
            }
            set
            {
                this.description = value;
            }
        }


        [DBColumn("Filename", SqlDbType.NText, true)]
        public string Filename
        {
            get
            {
                return this.filename;
            }
            set
            {
                this.filename = value;
            }
        }

        /// <summary>
        /// Values follow the order CategoryId, Colour, Title, Description, Filename, so code that
        /// reads the array by position depends on this order staying fixed.
        /// </summary>
        public object[] ToArray()
        {
            return new object[] { CategoryId, Colour, Title, Description, Filename };
        }


    } // class Category
}
