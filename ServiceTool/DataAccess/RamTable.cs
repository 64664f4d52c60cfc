/*
 * Holds an in-memory DataSet with one table per Type, named after the type, and exposes a
 * database-like API over it. CreateTable must run for a type before any other call, because every
 * member looks its table up by type.Name and an unknown name yields null. Column layout and the
 * key come from DatabaseActions.GetColumnData. Reads go through DataTable.Select filter
 * expressions and come back as copies in a fresh DataSet. Writes locate rows by the single primary
 * key column and fill them either from DBColumn-attributed properties or from the object's own
 * ToArray method.
 */
using System;
using System.Data;
using System.Reflection;
using System.Collections.Generic;

namespace ServiceTool.DataAccess
{
    public class RamTable
    {
        /// <summary>
        /// One DataTable per registered type, keyed by type.Name; Clear drops all of them, so
        /// CreateTable must run again for each type before it is used.
        /// </summary>
        private DataSet ram_data = new DataSet();
        
        public void Clear()
        {
            ram_data.Tables.Clear();
        }

        public void ClearTable(Type type)
        {
            DatabaseActions dac = new DatabaseActions();
            List<ColumnData> column_data = new List<ColumnData>();
            // DataTable.Clear removes the rows but keeps the columns and the key, so the type
            // stays usable; an unregistered type throws a NullReferenceException here.
            ram_data.Tables[type.Name].Clear();

        }

        public void CreateTable(Type type)
        {
            // The name must match type.Name so that later lookups find the table; adding a second
            // table with the same name throws DuplicateNameException.
            DataTable created_table = CreateRamTable(type);
            created_table.TableName = type.Name;
            ram_data.Tables.Add(created_table);
        }

        private DataTable CreateRamTable(Type type)
        {
            DatabaseActions dac = new DatabaseActions();
            DataTable table = new DataTable();
            List<ColumnData> column_data = new List<ColumnData>();
            // The table gets a single-column key; this one slot is reassigned for each key field
            // seen, so the last key field wins.
            DataColumn[] pkColumn = new DataColumn[1];

            dac.GetColumnData(type, ref column_data);

            foreach (ColumnData field in column_data)
            {
                DataColumn column = table.Columns.Add(field.Name, field.Type);

                if (field.IsPrimaryKey == true)
                {
                    // An identity key becomes AutoIncrement with seed 1 and step 1, so on a new
                    // table the first row gets 1 and the next 2. Insert relies on this because
                    // AssignRowValues never writes a non-Guid key.
                    if (field.IsIdentity == true)
                    { 
                        column.AutoIncrementStep = 1;
                        column.AutoIncrementSeed = 1;
                        column.AutoIncrement = true;
                    
                        pkColumn[0] = column;
                        table.PrimaryKey = pkColumn;
                    }
                    else
                    {
                        // A non-identity key is not generated, so each inserted object must carry
                        // a unique key value or Rows.Add throws a ConstraintException.
                        pkColumn[0] = column;
                        table.PrimaryKey = pkColumn;
                    }
                }
            }

            return table;
        }

        public DataTable GetTable(Type type)
        {
            return ram_data.Tables[type.Name];
        }

        public DataView GetView(Type type)
        {
            return ram_data.Tables[type.Name].DefaultView;
        }

        public DataColumnCollection GetTableColumns(Type type)
        {
            return ram_data.Tables[type.Name].Columns;
        }

        /// <summary>
        /// Copies every row into a new DataSet holding a schema clone; with no rows the returned
        /// DataSet has no tables at all, so callers must check Tables.Count before reading
        /// Tables[0].
        /// </summary>
        public DataSet Select(Type type)
        {
            DataSet ds = new DataSet();
            DataRow[] rows = ram_data.Tables[type.Name].Select();

            if (rows.Length > 0)
            {
                // Clone copies columns and key but no rows, and each row is re-added from its
                // ItemArray, so edits to the returned rows do not reach ram_data.
                DataTable newTable = ram_data.Tables[type.Name].Clone();
                ds.Tables.Add(newTable);

                foreach (DataRow row in rows)
                {
                    newTable.Rows.Add(row.ItemArray);
                }
            }

            return ds;
        }

        public DataSet Select(object obj, Type type)
        {
            string query_condition;
            DataSet ds = new DataSet();
            // PrimaryKey[0] requires the table to have a key; a keyless table throws
            // IndexOutOfRangeException here.
            DataColumn pk_column = ram_data.Tables[type.Name].PrimaryKey[0];

            // Guid values must be quoted in a filter expression. E.g. key column Id with value 7
            // gives "Id = 7", while a Guid key gives "Id = '" plus the Guid's text plus "'".
            if (pk_column.DataType == typeof(System.Guid))
            {
                query_condition = GetPrimaryKeyColumnName(type) + " = '" + GetPrimaryKeyValue(obj, type).ToString() + "'";
            }
            else
            {
                query_condition = GetPrimaryKeyColumnName(type) + " = " + GetPrimaryKeyValue(obj, type);
            }          

            DataRow[] rows = ram_data.Tables[type.Name].Select(query_condition);

            if (rows.Length > 0)
            {
                DataTable newTable = ram_data.Tables[type.Name].Clone();
                ds.Tables.Add(newTable);

                foreach (DataRow row in rows)
                {
                    newTable.Rows.Add(row.ItemArray);
                }
            }

            return ds;
        }

        public object Insert(object obj, Type type)
        {
            object id;
            DataRow row;


            // Types without a ToArray method are mapped through their DBColumn properties. Types
            // with one supply the whole row as an object array in column order, and the array's
            // first element is taken as the key.
            if (type.GetMethod("ToArray") == null)
            {
                row = ram_data.Tables[type.Name].NewRow();
                //assign row value
                AssignRowValues(row, obj, type);
                ram_data.Tables[type.Name].Rows.Add(row);
                id = GetPrimaryKeyValue(row, type);
            }
            else
            {
                object obj_array = type.InvokeMember("ToArray", BindingFlags.InvokeMethod, null, obj, null);
                object[] array = (object[])obj_array;
                // A non-Guid first value is replaced by null so that the AutoIncrement column
                // generates it; a Guid key is kept as given.
                if (array[0].GetType() != typeof(Guid))
                {
                    array[0] = null;
                }
                row = ram_data.Tables[type.Name].Rows.Add(array);


                // The key is read back from the row, not from obj, so for an identity table this
                // returns the generated value.
                id = GetPrimaryKeyValue(row, type);
            }

            return id;
        }

        /// <summary>
        /// Each returned key goes through Convert.ToInt32 and is appended in input order; an insert
        /// that throws ends the loop with the earlier rows already added.
        /// </summary>
        public void BulkInsert(IList<Object> objects, Type type, ref IList<int> identities)
        {
            int id;

            foreach (object obj in objects)
            {
                id = Convert.ToInt32(Insert(obj, type));
                identities.Add(id);
            }
        }

        public void BulkInsert(IList<Object> objects, Type type, ref IList<Guid> identities)
        {
            Guid id;

            foreach (object obj in objects)
            {
                // An insert that throws adds no id, and one that succeeds but returns a non-Guid
                // key keeps its row but adds no id either, so identities can end up shorter than
                // objects.
                try
                {
                    object uid = Insert(obj, type);
                    id = (Guid)uid;
                    identities.Add(id);
                }
                catch
                {
                }
            }
        }

        public void Update(object obj, Type type)
        {
            object id = GetPrimaryKeyValue(obj, type);
            // Rows.Find needs the table's primary key and returns null for an unknown key, after
            // which the writes below throw a NullReferenceException. The ToArray branch replaces
            // every column, key included, in array order.
            DataRow row = ram_data.Tables[type.Name].Rows.Find(id);



            if (type.GetMethod("ToArray") == null)
            {
                AssignRowValues(row, obj, type);
            }
            else
            {
                object obj_array = type.InvokeMember("ToArray", BindingFlags.InvokeMethod, null, obj, null);
                object[] array = (object[])obj_array;
                row.ItemArray= array;
            }
        }

        public void Update(object obj, Type type, string column_name)
        {
            object id = GetPrimaryKeyValue(obj, type);
            // Finds the row by obj's key and then stores obj itself, not one of its properties, in
            // column_name.
            DataRow row = ram_data.Tables[type.Name].Rows.Find(id);

            row[column_name] = obj;
        }


        public void BulkUpdate(IList<object> objects, Type type)
        {
            foreach (object obj in objects)
            {
                Update(obj, type);
            }
        }

        public void BulkUpdate(IList<object> objects, Type type, string column_name)
        {
            foreach (object obj in objects)
            {
                Update(obj, type, column_name);
            }
        }

        /// <summary>
        /// query is a DataTable.Select filter expression such as "Status = 2"; every matching row
        /// gets the same value, and with no match nothing changes.
        /// </summary>
        public void QueryUpdateColumn(Type type, string column_name, string query, Object value)
        {
            DataRow[] rows = ram_data.Tables[type.Name].Select(query);
            foreach (DataRow row in rows)
            {
                row[column_name] = value;
            }
        }

        public void Delete(Type type, string condition)
        {
            // DataRow.Delete removes a row still in the Added state at once and only marks other
            // rows Deleted; rows added through Insert stay in the Added state unless AcceptChanges
            // has been called on them.
            DataRow[] rows = ram_data.Tables[type.Name].Select(condition);
            foreach (DataRow row in rows)
            {
                row.Delete();
            }
        }

        public void Delete(object obj, Type type)
        {
            object id = GetPrimaryKeyValue(obj, type);
            DataRow row = ram_data.Tables[type.Name].Rows.Find(id);

            // A key with no matching row leaves the table unchanged.
            if (row != null)
            {
                row.Delete();
            }
        }

        public DataSet Query(Type type, string query)
        {
            DataSet ds = new DataSet();
            
            // An invalid filter expression makes DataTable.Select throw. As in Select, no match
            // returns a DataSet with no tables.
            DataRow[] rows = ram_data.Tables[type.Name].Select(query);


            if (rows.Length > 0)
            {
                DataTable newTable = ram_data.Tables[type.Name].Clone();
                ds.Tables.Add(newTable);

                foreach (DataRow row in rows)
                {
                    newTable.Rows.Add(row.ItemArray);
                }
            }

            return ds;
        }


        private void AssignRowValues(DataRow row, Object[] objects)
        {
            for (int i = 1; i < row.ItemArray.Length; i++)
            {
                row.ItemArray[i] = objects[i];
            }
        }

        /// <summary>
        /// Writes each DBColumn property to the column with its ColumnName. Key properties are
        /// skipped unless their type is UniqueIdentifier, which leaves integer keys to
        /// AutoIncrement on insert and unchanged on update.
        /// </summary>
        private void AssignRowValues(DataRow row, object obj, Type type)
        {
            foreach (PropertyInfo property in type.GetProperties())
            {
                foreach (Attribute attr in property.GetCustomAttributes(false))
                {
                    DBColumn attribute = attr as DBColumn;
                    if (attribute != null)
                    {
                        if (attribute.IsPrimaryKey == false || (attribute.IsPrimaryKey == true && attribute.ColumnType == SqlDbType.UniqueIdentifier))
                        {
                            row[attribute.ColumnName] = property.GetValue(obj, null);
                        }
                    }
                }
            }
        }

        private string GetPrimaryKeyColumnName(Type type)
        {
            string pk = null;
            // Reads the name from the table's key rather than from the attributes, so it must
            // match the column that GetPrimaryKeyValue(object) reads for filter expressions to
            // work.
            DataColumn pk_column = ram_data.Tables[type.Name].PrimaryKey[0];
            pk = pk_column.ColumnName;

            return pk;
        }

        private object GetPrimaryKeyValue(DataRow row, Type type)
        {
            object id = null;

            DataColumn pk_column = ram_data.Tables[type.Name].PrimaryKey[0];
            id = row[pk_column.ColumnName];

            return id;
        }

        /// <summary>
        /// Returns the value of the first DBColumn key property whose value is not null and stops
        /// both loops there; if there is no key or every key value is null, the result is null.
        /// </summary>
        private object GetPrimaryKeyValue(object obj, Type type)
        {
            object id = null;

            foreach (PropertyInfo property in type.GetProperties())
            {
                foreach (Attribute attr in property.GetCustomAttributes(false))
                {
                    DBColumn attribute = attr as DBColumn;
                    if (attribute != null)
                    {
                        if (attribute.IsPrimaryKey == true)
                        {
                            id = property.GetValue(obj, null);
                            break;
                        }
                    }
                }
                if (id != null)
                    break;
            }

            return id;
        }
    }
}
