/*
 * Declares the attributes that map a business class to a table and its properties to columns:
 * DBTable holds the table name and owner, and DBColumn holds the column name, SQL type, key and
 * identity flags, nullability and an optional ordinal. DatabaseActions reads DBColumn through
 * reflection to build DataTable columns, order them and fill bulk inserts. Each class or property
 * takes at most one of each attribute.
 */
using System;

namespace ServiceTool.DataAccess
{
    #region section Table Attributes
    /// <summary>
    /// Applies to classes only, once per class, and is inherited by derived classes.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false,Inherited = true)]
    public class DBTable : Attribute
    {
        // stores the table name and table owner for business objects

        // constructors
        public DBTable(string table_name, string table_owner)
        {
            this.table_name = table_name;
            this.table_owner = table_owner;
        }


        // properties
        public string TableName
        {
            get { return this.table_name; }
            set { this.table_name = value; }
        }
        public string TableOwner
        {
            get { return this.table_owner; }
            set { this.table_owner = value; }
        }


        // instance data
        protected string table_name = "";
        protected string table_owner = "";
    }
    #endregion

    #region section Column Attributes
    /// <summary>
    /// Applies to properties only, once per property; the column name must match the table column,
    /// because bulk inserts look up ordinals by this name.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class DBColumn : Attribute
    {
        // store the column names and how they map to properties in the data objects

        // constructors
        public DBColumn(string column_name, System.Data.SqlDbType column_type, bool nullable)
        {
            this.column_name = column_name;
            this.column_type = column_type;
            this.is_primary_key = false;
            this.is_identity_column = false;
            this.nullable = nullable;
            // -1 marks the column as unordered; GetColumnData sorts only on values above 0, so 0
            // means unordered too.
            this.ordinal = -1;
        }
        public DBColumn(string column_name, System.Data.SqlDbType column_type, bool is_primary_key, bool is_identity_column, bool nullable)
        {
            this.column_name = column_name;
            this.column_type = column_type;
            this.is_primary_key = is_primary_key;
            this.is_identity_column = is_identity_column;
            // Here nullability is forced to false only for a key that is also an identity: ("Id",
            // Int, true, false, true) stays nullable, while ("Id", Int, true, true, true) does
            // not.
            if (is_primary_key == false)
                this.nullable = nullable;
            else
                 if (is_identity_column == true)
                this.nullable = false;      // must be non nullable to allow identity entry, i.e. inserting an insert
            else
                this.nullable = nullable;
            this.ordinal = -1;
        }

        public DBColumn(string column_name, System.Data.SqlDbType column_type, bool nullable, int ordinal)
        {
            this.column_name = column_name;
            this.column_type = column_type;
            this.is_primary_key = false;
            this.is_identity_column = false;
            this.nullable = nullable;
            this.ordinal = ordinal;
        }

        // added sep 2011
        public DBColumn(string column_name, System.Data.SqlDbType column_type, bool is_primary_key, bool is_identity_column, bool nullable, int ordinal)
        {
            this.column_name = column_name;
            this.column_type = column_type;
            this.is_primary_key = is_primary_key;
            this.is_identity_column = is_identity_column;
            // Unlike the five-argument constructor, this one makes any primary key non-nullable,
            // identity or not: ("Id", Int, true, false, true, 1) gives Nullable false.
            if (is_primary_key == false)
                this.nullable = nullable;
            else
                this.nullable = false;
            this.ordinal = ordinal;
        }

        // properties
        public bool IsPrimaryKey
        {
            get { return this.is_primary_key; }
            set { this.is_primary_key = value; }
        }
        public bool IsIdentityColumn
        {
            get { return this.is_identity_column; }
            set { this.is_identity_column = value; }
        }
        public bool Nullable
        {
            get { return this.nullable; }
            // The setters can change any value after construction, including a nullability the
            // constructors forced to false.
            set { this.nullable = value; }
        }

        public string ColumnName
        {
            get { return this.column_name; }
            set { this.column_name = value; }
        }
        public System.Data.SqlDbType ColumnType
        {
            get { return this.column_type; }
            set { this.column_type = value; }
        }
        public int Ordinal
        {
            get { return this.ordinal; }
            set { this.ordinal = value; }
        }


        // instance data members
        protected string column_name = "";
        protected System.Data.SqlDbType column_type = System.Data.SqlDbType.Int;
        protected bool is_primary_key;
        protected bool is_identity_column;
        protected bool nullable;
        protected int ordinal;
    }
    #endregion
}
