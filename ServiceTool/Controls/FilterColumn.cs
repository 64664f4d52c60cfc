/*
 * Describes one column that filters can use: display text, column name, its value type and
 * database type, plus an optional list item type and an optional value for the invalid case.
 * Constructors set a subset of these fields, and Copy overwrites all but InvalidValueInQuery from
 * another instance. ToString returns the display text, so a list control shows a column by that
 * text.
 */
using System;

using Advanced.Types;

namespace ServiceTool.Controls
{
    /// <summary>
    /// Struct for holding a FilterColumn data item. This is the definition
    /// of a column for a filter in a FilterBuilder.
    /// </summary>
    public class FilterColumn           // CLASS DEFINITION
    {
        /// <summary>
        /// Fields that no constructor sets keep their defaults: null for the references and false
        /// for the flag.
        /// </summary>
        private string display_text;
        private string column_name;
        private Type type;
        private Type database_type;
        /// <summary>
        /// Only the five-argument Type constructor and Copy ever set this, and no setter exists.
        /// </summary>
        private Type list_type;
        /// <summary>
        /// Like list_type, this has no setter and is only set by a constructor or by Copy.
        /// </summary>
        private object invalid_value;

        private bool invalid_value_in_query;

        #region CLASS INTERFACE

        /// <summary>
        /// The text that is displayed for this filter column.
        /// </summary>
        public string DisplayText
        {
            get { return this.display_text; }
            set { this.display_text = value; }
        }

        /// <summary>
        /// The name of the corresponding column in the fetch class.
        /// </summary>
        public string ColumnName
        {
            get { return this.column_name; }
            set { this.column_name = value; }
        }

        /// <summary>
        /// The data type of the this filter column.
        /// </summary>
        public Type Type
        {
            get { return this.type; }
            set { this.type = value; }
        }

        /// <summary>
        /// The database data type of this filter column.
        /// </summary>
        public Type DatabaseType
        {
            get { return this.database_type; }
            set { this.database_type = value; }
        }

        /// <summary>
        /// The data type of the list column whene the FilterItem
        /// has a list as value.
        /// </summary>
        public Type ListType
        {
            // Read-only; stays null unless the list_type constructor or Copy set it.
            get { return this.list_type; }
        }

        /// <summary>
        /// An optional value object that denotes an invalid value.
        /// </summary>
        public object InvalidValue
        {
            // Read-only; null unless the invalid_value constructor or Copy supplied a value.
            get { return this.invalid_value; }
        }

        /// <summary>
        /// The only member that no constructor takes; it can only be set through this property.
        /// </summary>
        public bool InvalidValueInQuery
        {
            get { return this.invalid_value_in_query; }
            set { this.invalid_value_in_query = value; }
        }
        #endregion

        #region Constructors

        /// <summary>
        /// Create a new FilterColumn.
        /// </summary>
        public FilterColumn()
            : base()
        {
        }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="filter_column"></param>
        public FilterColumn(FilterColumn filter_column)
        {
            // A null argument is ignored by Copy, so the result keeps every default: null text,
            // name and types.
            this.Copy(filter_column);
        }

        /// <summary>
        /// Create a new FilterColumn with the specified values
        /// except for the invalid value.
        /// </summary>
        /// <param name="display_text">The display string for the filter
        /// item.</param>
        /// <param name="column_name">The column name of the item.</param>
        /// <param name="type">The .NET data type of the filter value
        /// object</param>
        /// <param name="database_type">The database data type of the
        /// value object.
        /// </param>
        public FilterColumn(String display_text,
            String column_name, Type type, Type database_type)
        {
            this.display_text = display_text;
            this.column_name = column_name;
            this.type = type;
            this.database_type = database_type;
            // The assignment to null matches the default; list_type also stays null on this path.
            this.invalid_value = null;
        }

        /// <summary>
        /// Create a new FilterColumn with the specified values
        /// including list_type but no the invalid value.
        /// </summary>
        /// <param name="display_text">The display string for the filter
        /// item.</param>
        /// <param name="column_name">The column name of the item.</param>
        /// <param name="type">The .NET data type of the filter value
        /// object</param>
        /// <param name="database_type">The database data type of the
        /// value object.
        /// </param>
        /// <param name="list_type">The .NET data type of the items in the
        /// list of values.
        /// </param>
        public FilterColumn(String display_text,
            String column_name, Type type, Type database_type, Type list_type)
        {
            // Overload choice: for a fifth argument of type Type, or a literal null, C# picks this
            // overload over the object one, because Type converts to object. A Type can therefore
            // reach InvalidValue only when passed as a variable of type object.
            this.display_text = display_text;
            this.column_name = column_name;
            this.type = type;
            this.database_type = database_type;
            this.list_type = list_type;
            this.invalid_value = null;
        }

        /// <summary>
        /// Crate a new FilterColumn with the specified values including 
        /// the invalid value.
        /// </summary>
        /// <param name="display_text">The display string for the filter
        /// item.</param>
        /// <param name="column_name">The column name of the item.</param>
        /// <param name="type">The .NET data type of the filter value
        /// object</param>
        /// <param name="database_type">The database data type of the
        /// value object.
        /// </param>
        /// <param name="invalid_value">The value to lock a value in
        /// case of invalid query value.</param>
        public FilterColumn(String display_text,
            String column_name, Type type, Type database_type,
            object invalid_value)
        {
            this.display_text = display_text;
            this.column_name = column_name;
            this.type = type;
            this.database_type = database_type;
            
            // list_type is not set on this path, so a column with an invalid value always has a
            // null ListType.
            this.invalid_value = invalid_value;
        }

        #endregion
        #region Override methods

        /// <summary>
        /// Copy the specified FilterColumn object.
        /// </summary>
        /// <param name="column"></param>
        public void Copy(FilterColumn column)
        {
            // On a null argument nothing changes, and the current values stay.
            if (column != null)
            {
                this.display_text = column.DisplayText;
                this.column_name = column.ColumnName;
                this.type = column.Type;
                this.database_type = column.DatabaseType;
                // Private fields of the source are readable here because both objects are of the
                // same class. This is how the read-only list type and invalid value get copied.
                this.list_type = column.list_type;
                this.invalid_value = column.invalid_value;
            }
        }

        /// <summary>
        /// Return the display text for this object.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Returns null when no display text was set, and in that case list controls show an
            // empty entry.
            return this.display_text;
        }
        #endregion
    }
}
