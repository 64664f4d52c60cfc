/*
 * Builds SQL Server Compact statements and SqlCeCommand objects from DBTable and DBColumn
 * attributes read through reflection. The table name comes from DBTable; each column's name and
 * SqlDbType come from a property's DBColumn; the key is the property whose DBColumn has
 * IsPrimaryKey. Statements name columns by ColumnName but parameters by '@' plus the property
 * name. The Get...Command methods declare typed parameters with AttachParameters, and a caller
 * then fills them from an object with AttachParameterValues before running the command. Identity
 * keys are left out of INSERT lists, and GetIdentityCommand reads back the value the database
 * generated.
 */
using System;
using System.Data;
using System.Reflection;
using System.Data.SqlServerCe;

namespace ServiceTool.DataAccess
{
    public class SQLQueryGenerator
    {
        /// <summary>
        /// Appended after the key's type text in column definitions; the leading and trailing
        /// spaces keep it apart from the type name and from the next comma.
        /// </summary>
        private const string IDENTITY_PK_STRING = " IDENTITY PRIMARY KEY ";
        private const string NON_IDENTITY_PK_STRING = " PRIMARY KEY ";

        /// <summary>
        /// Selects what GetColumnsList writes for each column: AS_NAMES writes the DBColumn name,
        /// WITH_TYPES writes the name followed by its SqlDbType for CREATE TABLE, and AS_VARIABLES
        /// writes the property name, meant to follow an '@' prefix.
        /// </summary>
        public enum ColumnNameType
        {
            AS_NAMES,
            WITH_TYPES,
            AS_VARIABLES
        }

        public SqlCeCommand GetCreateCommand(Type type)
        {
            // CREATE statements take no parameters, so none are attached.
            SqlCeCommand sqlCommand = new SqlCeCommand(GetCreateStatement(type));

            return sqlCommand;
        }

        public SqlCeCommand GetCreateCommand(Type type, string name)
        {
            SqlCeCommand sqlCommand = new SqlCeCommand(GetCreateStatement(type, name));

            return sqlCommand;
        }

        public SqlCeCommand GetClearCommand(Type type)
        {
            // Deletes every row but keeps the table definition.
            SqlCeCommand sqlCommand = new SqlCeCommand(GetClearStatement(type));

            return sqlCommand;
        }

        public SqlCeCommand GetInsertCommand(Type type)
        {
            SqlCeCommand sqlCommand = new SqlCeCommand(GetInsertStatement(type));

            // The key parameter is not attached. For an identity key the INSERT leaves the key out
            // as well. A type with a non-identity key lists the key in both the column and value
            // lists, so it needs the overload below with true.
            AttachParameters(sqlCommand, type, false, true);

            return sqlCommand;
        }

        public SqlCeCommand GetInsertCommand(Type type, bool attch_pk_parameter)
        {
            SqlCeCommand sqlCommand = new SqlCeCommand();
            sqlCommand.CommandText = GetInsertStatement(type);

            AttachParameters(sqlCommand, type, attch_pk_parameter, true);

            return sqlCommand;
        }

        public SqlCeCommand GetUpdateCommand(Type type)
        {
            SqlCeCommand sqlCommand = new SqlCeCommand();
            sqlCommand.CommandText = GetUpdateStatement(type);

            // Every column's parameter is attached, key included, because the SET list names the
            // non-key properties and the WHERE clause names the key property.
            AttachParameters(sqlCommand, type, true, false);

            return sqlCommand;
        }

        /// <summary>
        /// The key parameter is typed from the key column's declared type and named after the key
        /// property, as the statement names it.
        /// </summary>
        public SqlCeCommand GetUpdateCommand(Type type, string column)
        {
            SqlCeCommand sqlCommand = new SqlCeCommand(GetUpdateStatement(type, column));

            sqlCommand.Parameters.Add("@" + GetTablePKPropertyName(type), GetColumnType(type, GetTablePK(type)));
            // column serves as both the SQL column name and the parameter name, so it must equal a
            // DBColumn ColumnName for GetColumnType to find its type; with no match, the parameter
            // falls back to Int.
            sqlCommand.Parameters.Add("@" + column, GetColumnType(type, column));

            return sqlCommand;
        }

        public SqlCeCommand GetDeleteCommand(Type type)
        {
            SqlCeCommand sqlCommand = new SqlCeCommand();
            sqlCommand.CommandText = GetDeleteStatement(type);

            // The key's parameter is attached because the WHERE clause compares the key column
            // with '@' plus the key property name.
            AttachParameters(sqlCommand, type, true, false);

            return sqlCommand;
        }

        public SqlCeCommand GetDeleteCommand(Type type, string condition)
        {
            SqlCeCommand sqlCommand = new SqlCeCommand();
            sqlCommand.CommandText = GetDeleteStatement(type, condition);

            // condition is raw SQL text and no parameters are attached, so any values it compares
            // against must be written into the text by the caller.
            return sqlCommand;
        }

        public SqlCeCommand GetSelectCommand(Type type)
        {
            SqlCeCommand sqlCommand = new SqlCeCommand();
            sqlCommand.CommandText = GetSelectStatement(type);
            
            // Attaches the key's parameter, which the WHERE clause built by GetSelectStatement
            // refers to.
            AttachParameters(sqlCommand, type, true, false);

            return sqlCommand;
        }

        public SqlCeCommand GetSelectCommand(Type type, string condition)
        {
            SqlCeCommand sqlCommand = new SqlCeCommand();
            sqlCommand.CommandText = GetSelectStatement(type, condition);
            
            return sqlCommand;
        }

        public SqlCeCommand GetIdentityCommand()
        {
            SqlCeCommand sqlCommand = new SqlCeCommand();
            // SELECT @@IDENTITY returns the last identity value generated on the connection, so it
            // must run on the same connection as the INSERT, right after it.
            sqlCommand.CommandText = GetIdentityStatement();

            return sqlCommand;
        }

        public SqlCeCommand GetUserCommand(string query)
        {
            SqlCeCommand sqlCommand = new SqlCeCommand();
            // The text is used unchanged and no parameters are added.
            sqlCommand.CommandText = query;

            return sqlCommand;
        }

        public string GetIdentityStatement()
        {
            return "SELECT @@IDENTITY";
        }

        public string GetCreateStatement(Type type)
        {
            string statement = "CREATE TABLE " + GetTableName(type) + " (";

            // E.g. DBTable name Items, an identity Int key ID and an Int column QTY, with
            // properties returned in that order, give "CREATE TABLE Items (ID Int  IDENTITY
            // PRIMARY KEY ,QTY Int )".
            statement += GetColumnsList(type, ColumnNameType.WITH_TYPES) + ")";

            return statement;
        }

        public string GetCreateStatement(Type type, string name)
        {
            // Same column definitions as above, but under the caller's table name, so one type can
            // define several tables.
            string statement = "CREATE TABLE " + name + " (";

            statement += GetColumnsList(type, ColumnNameType.WITH_TYPES) + ")";

            return statement;
        }

        public string GetClearStatement(Type type)
        {
            string statement = "DELETE FROM " + GetTableName(type);

            return statement;
        }

        public string GetInsertStatement(Type type)
        {
            string statement = "INSERT INTO " + GetTableName(type) + " (";

            // The columns use AS_NAMES and the values use AS_VARIABLES, so an INSERT pairs each
            // bracketed ColumnName with '@' plus its property name, in property order.
            statement += GetColumnsList(type) + ") VALUES (";
            statement += GetValueList(type) + ") ";

            return statement;
        }

        public string GetUpdateStatement(Type type)
        {
            string statement = "UPDATE " + GetTableName(type) + " SET  ";

            // E.g. table Items, key column ID on property Id and column QTY on property Qty give
            // "UPDATE Items SET   [QTY] = @Qty  WHERE ( [ID]=@Id )".
            statement += GetColumnsListForUpdate(type) + "  WHERE ( [";
            statement += GetTablePK(type) + "]=@" + GetTablePKPropertyName(type) + " )";

            return statement;
        }

        public string GetUpdateStatement(Type type, string column)
        {
            string statement = "UPDATE " + GetTableName(type) + " SET  ";

            // column is placed as raw text on both sides of '=', so it must be a valid column name
            // that also works as a parameter name.
            statement += column + " = @" + column + "  WHERE ( [";
            statement += GetTablePK(type) + "]=@" + GetTablePKPropertyName(type) + " )";

            return statement;
        }

        public string GetDeleteStatement(Type type)
        {
            // E.g. table Items with key column ID on property Id gives "DELETE FROM Items WHERE (
            // [ID]=@Id )".
            string statement = "DELETE FROM " + GetTableName(type) + " WHERE ( [";
            statement += GetTablePK(type) + "]=@" + GetTablePKPropertyName(type) + " )";

            return statement;
        }

        public string GetDeleteStatement(Type type, string condition)
        {
            string statement = "DELETE FROM " + GetTableName(type) + " WHERE ";

            // condition is appended as raw SQL text after WHERE.
            if (condition != null)
                statement += condition;

            return statement;
        }

        public string GetSelectStatement(Type type)
        {
            // E.g. table Items with key column ID on property Id gives "SELECT * FROM Items WHERE
            // ([ID]=@Id )".
            string statement = "SELECT * FROM " + GetTableName(type) + " WHERE ([";
            statement += GetTablePK(type) + "]=@" + GetTablePKPropertyName(type) + " )";

            return statement;

        }

        public string GetSelectStatement(Type type, string condition)
        {
            string statement = "SELECT * FROM " + GetTableName(type);

            // A null condition leaves out the WHERE clause, so every row is selected.
            if (condition != null)
                statement += " WHERE " + condition;

            return statement;
        }

        public string GetTableName(Type type)
        {
            string table_name = "";

            try
            {
                // The last DBTable attribute found supplies the name; with none present, the
                // result is the empty string.
                foreach (Attribute attr in type.GetCustomAttributes(false))
                {
                    DBTable attribute = attr as DBTable;
                    if (attribute != null)
                        table_name = attribute.TableName;
                }
            }
            catch
            {
                throw new Exception("The DBTable attribute must be specified for the SQL generator to act on the object.");
            }

            return table_name;
        }

        public string GetColumnsList(Type type, ColumnNameType column_name_type)
        {
            return GetColumnsList(type, "", "", column_name_type, false);
        }

        public string GetColumnsList(Type type)
        {
            return GetColumnsList(type, "[", "]", ColumnNameType.AS_NAMES, false);
        }

        public string GetColumnsList(Type type, bool include_pk)
        {
            return GetColumnsList(type, "", "", ColumnNameType.AS_NAMES, include_pk);
        }

        public string GetValueList(Type type)
        {
            return GetColumnsList(type, "@", "", ColumnNameType.AS_VARIABLES, false);
        }

        private string GetColumnsList(Type type, string prefix, string suffix, ColumnNameType column_name_type, bool include_pk)
        {
            string columnsStatement = "";
            int propertyCount = type.GetProperties().Length;
            PropertyInfo property;
            string column_name;
            string column_type = "";
            string pk_string = "";

            bool appendComma = false;

            // Identity keys take this branch unless column definitions are requested: the key is
            // left out unless include_pk is true, and no type or key text is written. Every other
            // case takes the second branch, which lists each DBColumn property, key included, and
            // ignores include_pk.
            if (IsTablePKIdentity(type) && column_name_type != ColumnNameType.WITH_TYPES)
            {
                for (int propIndex = 0; propIndex < propertyCount; propIndex++)
                {
                    property = type.GetProperties()[propIndex];
                    column_name = GetColumnName(property);

                    if (column_name != null)
                    {
                        if (!column_name.Equals(GetTablePK(type)) || (column_name.Equals(GetTablePK(type)) && include_pk != false))
                        {

                            // In this branch AS_NAMES yields the DBColumn name and AS_VARIABLES
                            // the property name; WITH_TYPES never reaches here.
                            if (column_name_type == ColumnNameType.AS_NAMES)
                                column_name = GetColumnName(property);
                            else
                                column_name = property.Name;

                            if (column_name != null)
                            {
                                if (appendComma)
                                    columnsStatement += ",";

                                columnsStatement += prefix + column_name + " " + column_type + suffix;

                                // appendComma is set only after an item is written, so commas fall
                                // only between items. E.g. value properties Qty and Note give
                                // "@Qty ,@Note ".
                                if (propIndex != propertyCount - 1)
                                    appendComma = true;
                            }
                        }
                    }
                }
            }
            else
            {
                for (int propIndex = 0; propIndex < propertyCount; propIndex++)
                {
                    property = type.GetProperties()[propIndex];
                    column_name = GetColumnName(property);

                    if (column_name != null)
                    {
                        if (column_name_type == ColumnNameType.WITH_TYPES || column_name_type == ColumnNameType.AS_NAMES)
                        {
                            if (IsTablePK(property))
                            {
                                // A non-identity key gets PRIMARY KEY text only in column
                                // definitions.
                                if (IsTablePKIdentity(type))
                                    pk_string = IDENTITY_PK_STRING;
                                else if (column_name_type == ColumnNameType.WITH_TYPES)
                                    pk_string = NON_IDENTITY_PK_STRING;
                            }
                            else
                                pk_string = "";

                        }
                        else
                        {
                            // AS_VARIABLES writes the property name, which matches the '@' plus
                            // property-name parameters that AttachParameters declares; pk_string
                            // stays empty on this path.
                            column_name = property.Name;
                        }

                        if (appendComma)
                            columnsStatement += ",";

                        if (column_name_type == ColumnNameType.WITH_TYPES)
                        {
                            // The SqlDbType member name is used as the SQL type text. Decimal gets
                            // precision 5 and scale 1, so values up to 9999.9 fit; Binary gets a
                            // length of 300; other types get no size. E.g. Decimal column PRICE
                            // becomes "PRICE Decimal(5,1) ".
                            column_type = Enum.GetName(typeof(SqlDbType), GetColumnType(property));
                            if (column_type == "Decimal")
                                column_type += "(5,1)";
                            if (column_type == "Binary")
                                column_type += "(300)";
                        }

                        columnsStatement += prefix + column_name + " " + column_type + " " + pk_string + suffix;

                        if (propIndex != propertyCount - 1)
                            appendComma = true;
                    }
                }
            }

            return columnsStatement;
        }

        /// <summary>
        /// Writes one SET item per DBColumn attribute on each non-key property, so a property with
        /// no DBColumn is not listed.
        /// </summary>
        private string GetColumnsListForUpdate(Type type)
        {
            string columnsStatement = "";
            string column_name = "";

            bool appendComma = false;

            foreach (PropertyInfo property in type.GetProperties())
            {
                if (!IsTablePK(property))
                {
                    foreach (Attribute attr in property.GetCustomAttributes(false))
                    {
                        if (!(attr is DBColumn))
                            continue;

                        column_name = GetColumnName(property);                       

                        if (appendComma)
                            columnsStatement += ","; 
                        // The column name is bracketed while the parameter uses the bare property
                        // name, matching the parameters that AttachParameters declares.
                        columnsStatement += " [" + column_name + "] = @" + property.Name;                       


                        appendComma = true;
                    }
                }
            }

            return columnsStatement;
        }

        public bool IsTablePK(PropertyInfo property_info)
        {
            // True when any DBColumn on the property has IsPrimaryKey set; a property with no
            // DBColumn is never a key.
            bool is_pk = false;

            foreach (Attribute attr in property_info.GetCustomAttributes(false))
            {
                DBColumn attribute = attr as DBColumn;

                if (attribute != null)
                {
                    if (attribute.IsPrimaryKey)
                        is_pk = true;
                }
            }

            return is_pk;
        }

        public bool IsTablePKIdentity(Type type)
        {
            // Reports the IsIdentityColumn flag of the last key attribute found; with no key it
            // stays false, which sends GetColumnsList down its second branch.
            bool is_pk_identity = false;

            try
            {
                foreach (PropertyInfo property in type.GetProperties())
                {
                    foreach (Attribute attr in property.GetCustomAttributes(false))
                    {
                        DBColumn attribute = attr as DBColumn;

                        if (attribute != null)
                        {
                            if (attribute.IsPrimaryKey)
                                is_pk_identity = attribute.IsIdentityColumn;
                        }
                    }
                }
            }
            catch
            {
                throw new Exception("The DBPrimaryKeyField attribute must be specified for the SQL generator to act on the object.");
            }

            return is_pk_identity;
        }

        public string GetTablePK(Type type)
        {
            // Returns the key's ColumnName, used inside brackets in WHERE clauses, while
            // GetTablePKPropertyName returns the property name used for the matching parameter.
            // With no key, both return the empty string.
            string table_pk = "";

            try
            {
                foreach (PropertyInfo property in type.GetProperties())
                {
                    foreach (Attribute attr in property.GetCustomAttributes(false))
                    {
                        DBColumn attribute = attr as DBColumn;

                        if (attribute != null)
                        {
                            if (attribute.IsPrimaryKey)
                                table_pk = attribute.ColumnName;
                        }
                    }
                }
            }
            catch
            {
                throw new Exception("The IsPrimaryKey attribute must be specified for the SQL generator to act on the object.");
            }

            return table_pk;
        }

        public string GetTablePKPropertyName(Type type)
        {
            string table_pk = "";

            try
            {
                foreach (PropertyInfo property in type.GetProperties())
                {
                    foreach (Attribute attr in property.GetCustomAttributes(false))
                    {
                        DBColumn attribute = attr as DBColumn;

                        if (attribute != null)
                        {
                            if (attribute.IsPrimaryKey)
                                table_pk = property.Name;
                        }
                    }
                }
            }
            catch
            {
                throw new Exception("The Primary Key Field attribute must be specified for the SQL generator to act on the object.");
            }

            return table_pk;
        }

        public string GetColumnName(PropertyInfo property_info)
        {
            string column_name = null;

            foreach (Attribute attr in property_info.GetCustomAttributes(false))
            {
                DBColumn attribute = attr as DBColumn;

                if (attribute != null)
                {
                    column_name = attribute.ColumnName;
                }
            }

            return column_name;
        }

        public SqlDbType GetColumnType(PropertyInfo property_info)
        {
            // Falls back to SqlDbType.Int when the property has no DBColumn; with several, the
            // last one wins.
            SqlDbType type = SqlDbType.Int;

            foreach (Attribute attr in property_info.GetCustomAttributes(false))
            {
                DBColumn attribute = attr as DBColumn;

                if (attribute != null)
                {
                    type = attribute.ColumnType;
                }
            }

            return type;
        }

        public SqlDbType GetColumnType(Type type, string column)
        {
            // Matches column against ColumnName with case-sensitive string equality; with no
            // match, the result is Int.
            SqlDbType column_type = SqlDbType.Int;

            foreach (PropertyInfo property in type.GetProperties())
            {
                foreach (Attribute attr in property.GetCustomAttributes(false))
                {
                    DBColumn attribute = attr as DBColumn;

                    if (attribute != null && attribute.ColumnName == column)
                    {
                        column_type = attribute.ColumnType;
                    }
                }
            }

            return column_type;
        }

        private void AttachParameters(SqlCeCommand sqlCommand, Type type, bool attach_pk_parameter, bool attach_id_output_parameter)
        {
            // Declares one typed parameter per DBColumn attribute, named '@' plus the property
            // name, and adds the key's parameter only when attach_pk_parameter is true. Values are
            // filled in later by AttachParameterValues.
            foreach (PropertyInfo property in type.GetProperties())
            {
                foreach (Attribute attr in property.GetCustomAttributes(false))
                {
                    DBColumn attribute = attr as DBColumn;
                    if (attribute != null)
                    {
                        if (!IsTablePK(property) || (IsTablePK(property) && attach_pk_parameter != false))
                        { 
                            sqlCommand.Parameters.Add("@" + property.Name, attribute.ColumnType);                           
                        }
                    }
                }
            }
        }

        public void AttachParameterValues(SqlCeCommand sqlCommand, object obj)
        {
            // Properties are read from obj's runtime type, and only parameters the command already
            // declares are filled, so any property without an attached parameter is ignored.
            Type type = obj.GetType();
            object value = null;
            string column_name = "";
            foreach (PropertyInfo property in type.GetProperties())
            {
                foreach (Attribute attr in property.GetCustomAttributes(false))
                {
                    DBColumn attribute = attr as DBColumn;
                    if (attribute != null)
                    {
                        if (sqlCommand.Parameters.IndexOf("@" + property.Name) != -1)
                        {
                            value = property.GetValue(obj, null);

                            // SQL NULL has to be passed as DBNull.Value.
                            if (value != null)
                            {
                                // Only properties declared exactly as object are serialized with
                                // BinaryFormatter into a byte array, and the parameter's Size is
                                // set to that array's length; every other value is passed as it
                                // is.
                                if (property.PropertyType == typeof(System.Object))
                                {
                                    System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bf = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                                    System.IO.MemoryStream ms = new System.IO.MemoryStream();
                                    bf.Serialize(ms, value);
                                    sqlCommand.Parameters["@" + property.Name].Value = ms.ToArray();
                                    sqlCommand.Parameters["@" + property.Name].Size = ms.ToArray().Length;
                                }
                                else
                                {
                                    sqlCommand.Parameters["@" + property.Name].Value = value;
                                }
                                
                            }
                            else
                            {
                                sqlCommand.Parameters["@" + property.Name].Value = DBNull.Value;
                            }
                        }
                    }
                }
            }
        }
    }
}
