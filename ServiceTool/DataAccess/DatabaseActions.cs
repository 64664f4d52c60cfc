/*
 * Maps classes whose properties carry DBColumn attributes onto SQL Server Compact tables, runs
 * their create, clear, insert, update, delete and select statements, and does result-set based
 * bulk inserts, updates and deletes. Single-row operations get a SqlCeCommand from
 * SQLQueryGenerator and pass through DoQuery, which opens the shared connection, attaches the
 * object's parameter values, runs the command and closes the connection unless KeepConnectionOpen
 * was set. Bulk methods open an updatable SqlCeResultSet on the table or on a caller's query and
 * write rows directly. The statement and bulk methods take data_lock, so they share the connection
 * and the last identity in id one call at a time. Dataset export runs CreateDataSet,
 * CreateDataAdapter, FillAdapter, optionally CreateRelation, then WriteXml.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SqlServerCe;
using System.Reflection;
using System.IO;
using ServiceTool.DataAccess.Properties;
using System.Data.Common;
using System.Runtime.Serialization.Formatters.Binary;

namespace ServiceTool.DataAccess
{
    /// <summary>
    /// One instance wraps one DatabaseConnection; every SQL path opens it on demand when IsOpen
    /// reports it closed, so callers need not open it first.
    /// </summary>
    public class DatabaseActions: IDatabaseActions
    {
        // set this when connection should not be automatically opened and closed after an sql operation has occured
        public bool KeepConnectionOpen { set { SetKeepConnectionOpen(value); } }

        /// <summary>
        /// Backing flag for KeepConnectionOpen; while true, DoQuery and both BulkInsert overloads
        /// leave the connection open when they finish, but the BulkUpdate, BulkDelete and
        /// QueryUpdateColumn methods always close it.
        /// </summary>
        private bool keep_connection_open = false;
        
        /// <summary>
        /// Adapters keyed by name; FillAdapter also uses that name as the table name inside the
        /// target DataSet, so an adapter called Orders fills a table called Orders.
        /// </summary>
        private Dictionary<string, SqlCeDataAdapter> data_adapters;
        /// <summary>
        /// DataSets keyed by the name they were created with; CreateDataSet replaces any earlier
        /// set of the same name along with its tables.
        /// </summary>
        private Dictionary<string, DataSet> datasets;

        // this is the most recently instantiated database connection
        // used by all database access methods - ensures connection exists, is opened and is closed
        private DatabaseConnection connection;

        /// <summary>
        /// Builds every SqlCeCommand used here: the statements for a type, its table name, and the
        /// parameter values taken from an object.
        /// </summary>
        private SQLQueryGenerator sql_generator;

        // lock object for thread safe db access
        private Object data_lock = new object();
        
        // stores an updated value for the id of a row in a database table
        // set in DoQuery method after an insert
        private int id = -1;


        /// <summary>
        /// Creates the generator and empty dictionaries; the connection is stored but not opened
        /// here, since each operation opens it when needed.
        /// </summary>
        public DatabaseActions(DatabaseConnection connection)
        {
            this.connection = connection;
            this.sql_generator = new SQLQueryGenerator();
            this.data_adapters = new Dictionary<string, SqlCeDataAdapter>();
            this.datasets = new Dictionary<string, DataSet>();
        }

        public DatabaseActions()
        {
        }

        // to be called before (or whilst connection is closed) to keep a connection open for the duration of the service
        private void SetKeepConnectionOpen(bool value)
        {
            this.keep_connection_open = value;
            // Turning the flag off closes the connection at once, so a connection held open across
            // a batch is released when the batch ends; turning it on leaves the connection as it
            // is.
            if (!value)
                connection.Close();
        }
        
        /// <summary>
        /// Builds the adapter over the passed connection's SqlCeConnection, not this instance's
        /// own, and replaces any adapter already stored under name; no query runs until
        /// FillAdapter.
        /// </summary>
        public void CreateDataAdapter(string name, string select_command, DatabaseConnection connection)
        {
            SqlCeDataAdapter data_adapter = new SqlCeDataAdapter(select_command, connection.Connection);
            if (this.data_adapters.ContainsKey(name))
                this.data_adapters.Remove(name);
            this.data_adapters.Add(name, data_adapter);
        }

        /// <summary>
        /// Runs the named adapter's select and loads the rows into a table of the same name in the
        /// named DataSet, adding the table if it is missing. Both names must be registered first or
        /// the dictionary lookup throws KeyNotFoundException; filling twice appends the rows again
        /// unless the table has a primary key.
        /// </summary>
        public void FillAdapter(string dataset_name, string name)
        {
            SqlCeDataAdapter data_adapter = this.data_adapters[name];
            DataSet dataset = this.datasets[dataset_name];
            data_adapter.Fill(dataset, name);
        }

        /// <summary>
        /// Always starts from a new empty DataSet whose DataSetName, and so the root element of the
        /// WriteXml output, is dataset_name.
        /// </summary>
        public void CreateDataSet(string dataset_name)
        {
            if (this.datasets.ContainsKey(dataset_name))
                this.datasets.Remove(dataset_name);
            DataSet dataset = new DataSet(dataset_name);
            this.datasets.Add(dataset_name, dataset);
        }

        /// <summary>
        /// Relations go first, then each table's constraints, because a table still referenced by a
        /// relation or a foreign-key constraint cannot be removed from the collection. An unknown
        /// name is ignored and the DataSet itself stays registered.
        /// </summary>
        public void ClearDataSet(string dataset_name)
        {
            if (this.datasets.ContainsKey(dataset_name))
            {
                DataSet dataset = this.datasets[dataset_name];
                dataset.Relations.Clear();
                foreach (DataTable table in dataset.Tables)
                {
                    table.Constraints.Clear();
                }
                dataset.Tables.Clear();
            }
        }

        public void CreateRelation(string dataset_name, string table1, string table2, string column1, string column2)
        {
            DataRelation relation;
            DataColumn parent_column, child_column;
            DataSet dataset;

            dataset = this.datasets[dataset_name];
            parent_column = dataset.Tables[table1].Columns[column1];
            child_column = dataset.Tables[table2].Columns[column2];

            // The relation is named by joining the two table names, e.g. Orders and Lines give
            // OrdersLines, so adding the same pair again throws a duplicate-name error. Both
            // tables and columns must already exist, usually from FillAdapter; adding the relation
            // also creates a unique constraint on the parent column, so duplicate parent values
            // make it throw.
            relation = new DataRelation(table1 + table2, parent_column, child_column);
            // Nested makes WriteXml write each child row inside its parent row's element instead
            // of as a separate top-level element.
            relation.Nested = true;
            dataset.Relations.Add(relation);
        }

        /// <summary>
        /// Writes the DataSet's data without schema at the stream's current position; the caller
        /// owns the stream and must rewind it before reading.
        /// </summary>
        public void WriteXml(string dataset_name, MemoryStream memory_stream)
        {
            DataSet dataset = this.datasets[dataset_name];
            dataset.WriteXml(memory_stream);
        }

        /// <summary>
        /// Returns an empty DataTable whose columns take the DBColumn names and the properties' CLR
        /// types, in ordinal order when GetColumnData sorts them; the database is not touched.
        /// </summary>
        public System.Data.DataTable CreateDataTable(Type type)
        {
            DataTable dataTable = new DataTable();
            List<ColumnData> columns = new List<ColumnData>();
            GetColumnData(type, ref columns);

            foreach (ColumnData column in columns)
            {
                dataTable.Columns.Add(column.Name,column.Type);
            }

            return dataTable;
        }

        public void CreateTable(Type type)
        {
            lock (data_lock)
            {
                DoQuery(sql_generator.GetCreateCommand(type), TQueryType.WRITE, null, type, ref id);
            }
        }

        /// <summary>
        /// Same as above, but the generator creates the table under the given name.
        /// </summary>
        public void CreateTable(Type type, string name)
        {
            lock (data_lock)
            {
                DoQuery(sql_generator.GetCreateCommand(type, name), TQueryType.WRITE, null, type, ref id);
            }
        }

        public void ClearTable(Type type)
        {
            lock (data_lock)
            {
                DoQuery(sql_generator.GetClearCommand(type), TQueryType.WRITE, null, type, ref id);
            }
        }

        public int Insert(object obj, Type type)
        {
            lock (data_lock)
            {
                DoQuery(sql_generator.GetInsertCommand(type), TQueryType.WRITE, obj, type, ref id);               
            }

            return id;
        }

        /// <summary>
        /// Uses the generator's GetInsertCommand(type, true) variant instead of the default insert;
        /// DoQuery still updates id, but nothing is returned.
        /// </summary>
        public void Insert(object obj, Type type, bool attach_pk_parameter)
        {
            lock (data_lock)
            {
                DoQuery(sql_generator.GetInsertCommand(type, true), TQueryType.WRITE, obj, type, ref id);
            }
        }

        /// <summary>
        /// DoQuery attaches parameter values from obj to the generated UPDATE, so obj's values
        /// decide both the new data and the row it applies to.
        /// </summary>
        public void Update(object obj, Type type)
        {
            lock (data_lock)
            {
                DoQuery(sql_generator.GetUpdateCommand(type), TQueryType.WRITE, obj, type, ref id);
            }
        }

        /// <summary>
        /// BulkUpdate calls this once per object with the same column.
        /// </summary>
        public void Update(object obj, Type type, string column)
        {
            lock (data_lock)
            {
                DoQuery(sql_generator.GetUpdateCommand(type, column), TQueryType.WRITE, obj, type, ref id);
            }
        }

        /// <summary>
        /// obj supplies the parameter values the generated DELETE uses to find its row.
        /// </summary>
        public void Delete(object obj, Type type)
        {
            lock (data_lock)
            {
                DoQuery(sql_generator.GetDeleteCommand(type), TQueryType.WRITE, obj, type, ref id);
            }
        }

        /// <summary>
        /// No object is passed, so DoQuery attaches no parameter values and condition alone shapes
        /// the generated DELETE.
        /// </summary>
        public void Delete(Type type, string condition)
        {
            lock (data_lock)
            {
                DoQuery(sql_generator.GetDeleteCommand(type, condition), TQueryType.WRITE, null, type, ref id);
            }
        }

        /// <summary>
        /// Reads through DoQuery's READ path; values from obj are attached only when the generated
        /// command declares parameters, so obj may be null for a select without any. Rows come back
        /// in the DataSet's first table.
        /// </summary>
        public DataSet Select(object obj, Type type)
        {
            DataSet results;
            lock (data_lock)
            {
                results = DoQuery(sql_generator.GetSelectCommand(type), TQueryType.READ, obj, type, ref id);
            }
            return results;
        }

        // obj may not be used if SQL is hardcoded (not from a sql xml file)
        public DataSet Select(object obj, Type type, string condition)
        {
            // GetTable and GetView call this with a null obj and a null condition and read the
            // first table of the result.
            DataSet results;
            lock (data_lock)
            {
                results = DoQuery(sql_generator.GetSelectCommand(type, condition), TQueryType.READ, obj, type, ref id);
            }
            return results;
        }

        // added sep 2011 - replacement for all select methods that accepts dynamically generated sql string
        public DataSet Query(string query)
        {
            // Only text with upper-case SELECT at index 0 takes the read path and returns rows;
            // anything else, e.g. 'select ...' or ' SELECT ...' with a leading space, is executed
            // as a write, and the returned DataSet then holds the one-row SELECT @@IDENTITY
            // result.
            DataSet results;
            lock (data_lock)
            {
                if (query.IndexOf("SELECT") == 0)
                    results = DoQuery(sql_generator.GetUserCommand(query), TQueryType.READ, null, null, ref id);
                else
                    results = DoQuery(sql_generator.GetUserCommand(query), TQueryType.WRITE, null, null, ref id);
            }
            return results;

        }

        /// <summary>
        /// Passes a throwaway list, so the identities the main overload collects are discarded.
        /// </summary>
        public void BulkInsert(IList<Object> objects, Type type)
        {
            IList<int> identities = new List<int>();
            BulkInsert(objects, type, ref identities);
        }

        /// <summary>
        /// Inserts all objects through one updatable result set over the type's whole table instead
        /// of one command per row. Each object becomes a new record filled from its DBColumn
        /// properties by column name; after each insert, column 0 of the current row is read as an
        /// int and added to identities. An empty list still opens and closes the connection without
        /// writing.
        /// </summary>
        public void BulkInsert(IList<Object> objects, Type type, ref IList<int> identities)
        {
            lock (data_lock)
            {          
                // 1. create command
                SqlCeCommand command = new SqlCeCommand();
                if (!connection.IsOpen())                                                 // should not be required, but ensures connection open before attempting data operation
                    connection.Open();
                
                command.CommandText = "SELECT * FROM " + sql_generator.GetTableName(type);     // select all records in table or equivalent database view (this code is designed for inserting a new row, hence where clause is not required)
                command.Connection = connection.Connection;

                // 2. create result set
                SqlCeResultSet result_set = command.ExecuteResultSet(ResultSetOptions.Updatable | ResultSetOptions.Scrollable);
                foreach (Object obj in objects)
                {
                    // A new record for each object; a column the switch below does not handle gets
                    // no value from this code.
                    SqlCeUpdatableRecord record = result_set.CreateRecord();
                    int i = 1;
                    // 3. loop through all properties that are DB columns, add data to result_set, note primary key is not required, i.e. is automatically entered by the database on insert
                    foreach (PropertyInfo prop in type.GetProperties())
                    {
                        foreach (Attribute attr in (prop.GetCustomAttributes(false)))
                        {
                            DBColumn dbcol = attr as DBColumn;
                            // Skips only columns that are both primary key and identity, which the
                            // database fills itself; a key that is not an identity, or an identity
                            // that is not a key, is still written.
                            if (dbcol != null && (!dbcol.IsPrimaryKey || !dbcol.IsIdentityColumn))
                            {
                                switch (dbcol.ColumnType)
                                {
                                    case SqlDbType.Int:
                                        // Convert turns a null property into 0, so a null int is
                                        // stored as 0 rather than NULL; Decimal likewise gives 0,
                                        // Bit gives false and NText gives an empty string.
                                        record.SetInt32(result_set.GetOrdinal(dbcol.ColumnName), Convert.ToInt32(prop.GetValue(obj, null)));
                                        break;
                                    case SqlDbType.Decimal:
                                        record.SetDecimal(result_set.GetOrdinal(dbcol.ColumnName), Convert.ToDecimal(prop.GetValue(obj, null)));
                                        break;
                                    case SqlDbType.Binary:          // added in chunks for serialized objects - runs out of memory sometimes
                                        object value = prop.GetValue(obj, null);
                                        BinaryFormatter formatter = new BinaryFormatter();
                                        MemoryStream mem_stream = new MemoryStream();
                                        // The property value is serialized with BinaryFormatter,
                                        // so its type must be serializable or Serialize throws.
                                        formatter.Serialize(mem_stream, value);
                                        record.SetBytes(result_set.GetOrdinal(dbcol.ColumnName), 0, mem_stream.ToArray(), 0, (int)mem_stream.Length);
                                        break;
                                    case SqlDbType.Bit:
                                        record.SetBoolean(result_set.GetOrdinal(dbcol.ColumnName), Convert.ToBoolean(prop.GetValue(obj, null)));
                                        break;
                                    case SqlDbType.NText:
                                        record.SetString(result_set.GetOrdinal(dbcol.ColumnName), Convert.ToString(prop.GetValue(obj, null)));
                                        break;
                                    case SqlDbType.UniqueIdentifier:
                                        // These direct casts make a null Guid or DateTime property
                                        // throw NullReferenceException instead of storing NULL.
                                        record.SetGuid(result_set.GetOrdinal(dbcol.ColumnName), (Guid)prop.GetValue(obj, null));
                                        break;
                                    case SqlDbType.DateTime:
                                        record.SetDateTime(result_set.GetOrdinal(dbcol.ColumnName), (DateTime)prop.GetValue(obj, null));
                                        break;
                                    // Char, Float, Image, Money, NChar and every other type reach
                                    // no setter, so such columns are left unset.
                                    case SqlDbType.Char:
                                        break;
                                    case SqlDbType.Float:
                                        break;
                                    case SqlDbType.Image:
                                        break;
                                    case SqlDbType.Money:
                                        break;
                                    case SqlDbType.NChar:
                                        break;
                                    default:
                                        break;
                                }
                                ++i;
                            }
                        }
                    }

                    // 4. add results to result_set to bottom of table
                    result_set.Insert(record, DbInsertOptions.PositionOnInsertedRow);
                    // Never null when called from the two-argument overload; a caller passing null
                    // by ref skips collecting identities.
                    if (identities != null)
                        identities.Add(result_set.GetInt32(0));
                }
                if (!keep_connection_open)                                              // added for batch / other long operations, where db connection is not automatically opened and closed
                    connection.Close();                                                 // if not then connection.Close() will be called earlier
            }
        }

        // allow guid identities
        public void BulkInsert(IList<Object> objects, Type type, ref IList<Guid> identities)
        {
            // Like the int overload, but for tables keyed by a Guid: every DBColumn property is
            // written, key included, so each object's Guid property is what gets stored, and
            // column 0 is read back as a Guid.
            lock (data_lock)
            {          
                // 1. create command
                SqlCeCommand command = new SqlCeCommand();
                if (!connection.IsOpen())                                                 // should not be required, but ensures connection open before attempting data operation
                    connection.Open();
                
                command.CommandText = "SELECT * FROM " + sql_generator.GetTableName(type);     // select all records in table or equivalent database view (this code is designed for inserting a new row, hence where clause is not required)
                command.Connection = connection.Connection;

                // 2. create result set
                SqlCeResultSet result_set = command.ExecuteResultSet(ResultSetOptions.Updatable | ResultSetOptions.Scrollable);
                foreach (Object obj in objects)
                {
                    SqlCeUpdatableRecord record = result_set.CreateRecord();
                    int i = 1;
                    // 3. loop through all properties that are DB columns, add data to result_set, note primary key is not required, i.e. is automatically entered by the database on insert
                    foreach (PropertyInfo prop in type.GetProperties())
                    {
                        foreach (Attribute attr in (prop.GetCustomAttributes(false)))
                        {
                            DBColumn dbcol = attr as DBColumn;
                            if (dbcol != null)
                            {
                                switch (dbcol.ColumnType)
                                {
                                    case SqlDbType.Int:
                                        record.SetInt32(result_set.GetOrdinal(dbcol.ColumnName), Convert.ToInt32(prop.GetValue(obj, null)));
                                        break;
                                    case SqlDbType.Decimal:
                                        record.SetDecimal(result_set.GetOrdinal(dbcol.ColumnName), Convert.ToDecimal(prop.GetValue(obj, null)));
                                        break;
                                    case SqlDbType.Binary:          // added in chunks for serialized objects - runs out of memory sometimes
                                        object value = prop.GetValue(obj, null);
                                        BinaryFormatter formatter = new BinaryFormatter();
                                        MemoryStream mem_stream = new MemoryStream();
                                        formatter.Serialize(mem_stream, value);
                                        record.SetBytes(result_set.GetOrdinal(dbcol.ColumnName), 0, mem_stream.ToArray(), 0, (int)mem_stream.Length);
                                        break;
                                    case SqlDbType.Bit:
                                        record.SetBoolean(result_set.GetOrdinal(dbcol.ColumnName), Convert.ToBoolean(prop.GetValue(obj, null)));
                                        break;
                                    case SqlDbType.NText:
                                        record.SetString(result_set.GetOrdinal(dbcol.ColumnName), Convert.ToString(prop.GetValue(obj, null)));
                                        break;
                                    case SqlDbType.UniqueIdentifier:
                                        record.SetGuid(result_set.GetOrdinal(dbcol.ColumnName), (Guid)prop.GetValue(obj, null));
                                        break;
                                    case SqlDbType.DateTime:
                                        record.SetDateTime(result_set.GetOrdinal(dbcol.ColumnName), (DateTime)prop.GetValue(obj, null));
                                        break;
                                    case SqlDbType.Char:
                                        break;
                                    case SqlDbType.Float:
                                        break;
                                    case SqlDbType.Image:
                                        break;
                                    case SqlDbType.Money:
                                        break;
                                    case SqlDbType.NChar:
                                        break;
                                    default:
                                        break;
                                }
                                ++i;
                            }
                        }
                    }

                    // 4. add results to result_set to bottom of table
                    try
                    {
                        // An insert that throws is passed over and its Guid is not added, so
                        // identities can end up shorter than objects and stop lining up with them
                        // by index.
                        result_set.Insert(record, DbInsertOptions.PositionOnInsertedRow);
                        if (identities != null)
                            identities.Add(result_set.GetGuid(0));
                    }
                    catch
                    {
                    }
                    
                }
                if (!keep_connection_open)                                              // added for batch / other long operations, where db connection is not automatically opened and closed
                    connection.Close();                                                 // if not then connection.Close() will be called earlier
            }
        }

        /******/
        // SECTION: bulk update
        /******/

        public void BulkUpdate(IList<Object> objects, Type type)
        {
            // Runs one generated UPDATE per object, each taking and releasing data_lock and,
            // unless KeepConnectionOpen is set, opening and closing the connection.
            foreach (Object obj in objects)
            {
                Update(obj, type);
            }
        }

        public void BulkUpdate(IList<Object> objects, Type type, string column)
        {
            foreach (Object obj in objects)
            {
                // Each object's UPDATE is narrowed by the same column.
                Update(obj, type, column);
            }
        }

        // designed for sum ratio update, but in general will update a field_name in an sql query
        // no attachment of parameters
        public void BulkUpdate(string source_query, Hashtable key_value_pairs)
        {
            // Opens source_query as an updatable result set and, for every row it returns, writes
            // each Hashtable entry as column name to value before saving the row. Keys must be
            // strings naming result columns, or the foreach cast or GetOrdinal throws. Example:
            // pairs {Ratio: 0.5} over a query returning three rows set Ratio to 0.5 in all three.
            lock (data_lock)
            {                          
                // create command
                SqlCeCommand command = new SqlCeCommand();
                if (!connection.IsOpen())                                                 // should not be required, but ensures connection open before attempting data operation
                    connection.Open();
                
                command.CommandText = source_query;     // finds records to be updated - must provide complete query, including where clause
                command.Connection = connection.Connection;

                // create result set
                SqlCeResultSet result_set = command.ExecuteResultSet(ResultSetOptions.Updatable | ResultSetOptions.Scrollable);
                while (result_set.Read())
                {
                    foreach (String set_key in key_value_pairs.Keys)
                    {
                        result_set.SetValue(result_set.GetOrdinal(set_key), key_value_pairs[set_key]);
                    }
                    result_set.Update();
                }
                // Closes even when KeepConnectionOpen is set.
                connection.Close();
            }
        }

        // designed for sum ratio update, but in general will update a field_name in an sql query
        // no attachment of parameters
        public void BulkUpdate(string source_query, string column_name, IList<Object> objects)
        {
            // For every row of source_query, assigns the object at the row's place in objects to
            // column_name and then saves: objects [5, 7] leave 5 in the first row and 7 in the
            // second, and a row past the end of the list is saved unchanged.
            lock (data_lock)
            {                          
                // create command
                SqlCeCommand command = new SqlCeCommand();
                if (!connection.IsOpen())                                                 // should not be required, but ensures connection open before attempting data operation
                    connection.Open();
                
                command.CommandText = source_query;     // finds records to be updated - must provide complete query, including where clause
                command.Connection = connection.Connection;

                // create result set
                SqlCeResultSet result_set = command.ExecuteResultSet(ResultSetOptions.Updatable | ResultSetOptions.Scrollable);
                int row = 0;
                while (result_set.Read())
                {
                    if (row < objects.Count)
                        result_set.SetValue(result_set.GetOrdinal(column_name), objects[row]);
                    ++row;
                    result_set.Update();
                }
                connection.Close();
            }
        }

        /******/
        // SECTION: query update
        /******/

        public void QueryUpdateColumn(Type type, string column_name, string query, Object value)
        {
            // query is passed to GetSelectCommand as its condition and no parameter values are
            // attached; every row returned then gets value in column_name and is saved one at a
            // time.
            lock (data_lock)
            {
                SqlCeCommand sqlCommand = sql_generator.GetSelectCommand(type, query);

                if (!connection.IsOpen())                                                 // should not be required, but ensures connection open before attempting data operation
                    connection.Open();

                sqlCommand.Connection = connection.Connection;
                SqlCeResultSet result_set = sqlCommand.ExecuteResultSet(ResultSetOptions.Updatable | ResultSetOptions.Scrollable);

                while (result_set.Read())
                {
                    result_set.SetValue(result_set.GetOrdinal(column_name), value);
                    result_set.Update();
                }
                // Closes whether or not KeepConnectionOpen is set.
                connection.Close();
            }
        }

        // designed for splits
        // no attachment of parameters
        public void BulkDelete(string source_query)
        {
            // Deletes every row that source_query returns by walking an updatable result set; an
            // empty result deletes nothing, and the connection is closed even when
            // KeepConnectionOpen is set.
            lock (data_lock) 
            {                          
                // create command
                SqlCeCommand command = new SqlCeCommand();
                if (!connection.IsOpen())                                                 // should not be required, but ensures connection open before attempting data operation
                    connection.Open();
                
                command.CommandText = source_query;     // finds records to be updated - must provide complete query, including where clause
                command.Connection = connection.Connection;

                // create result set
                SqlCeResultSet result_set = command.ExecuteResultSet(ResultSetOptions.Updatable | ResultSetOptions.Scrollable);
                while (result_set.Read())
                {
                    result_set.Delete();
                }
                connection.Close();
            }
        }

        /******/
        // SECTION: convenience methods to lessen workload in domain objects
        /******/
        public DataTable GetTable(Type type)
        {
            // Returns only the first table of the result; a DataSet without tables would make
            // Tables[0] throw.
            DataSet ds = Select(null, type, null);
            return ds.Tables[0];
        }

        public DataView GetView(Type type)
        {
            DataSet ds = Select(null, type, null);
            // The table's DefaultView, unsorted and unfiltered until the caller sets its Sort or
            // RowFilter.
            return ds.Tables[0].DefaultView;
        }

        // not tested
        public DataColumnCollection GetTableColumns(Type type)
        {
            DataSet ds;
            // TOP(1) reads at most one row, since only the column schema is returned and an empty
            // table still carries its columns; the text starts with SELECT, so Query runs it on
            // the read path.
            string query = "SELECT TOP(1) * FROM " + sql_generator.GetTableName(type);
            ds = Query(query);
            return ds.Tables[0].Columns;
        }
        
        /// <summary>
        /// Appends one ColumnData per DBColumn-tagged property to a list the caller creates; a null
        /// list adds nothing. Entries keep reflection order unless some column has an Ordinal above
        /// 0, and then the whole list is sorted, including any entries that were in it before the
        /// call.
        /// </summary>
        public void GetColumnData(Type type, ref List<ColumnData> columns)
        {
            ColumnData column;
            bool sortByOrdinal = false;
            foreach (PropertyInfo prop in type.GetProperties())
            {
                foreach (Attribute attr in prop.GetCustomAttributes(false))
                {
                    DBColumn dbcol = attr as DBColumn;
                    if (columns != null && dbcol != null)
                    {
                        column = new ColumnData();
                        column.Name = dbcol.ColumnName;
                        column.Type = prop.PropertyType;
                        column.IsPrimaryKey = dbcol.IsPrimaryKey;
                        column.IsIdentity = dbcol.IsIdentityColumn;
                        column.IsNullable = dbcol.Nullable;
                        // An attribute Ordinal of 0, or the DBColumn default of -1, leaves
                        // ColumnData's own Ordinal unset and does not trigger sorting.
                        if (dbcol.Ordinal > 0)
                        {
                            column.Ordinal = dbcol.Ordinal;
                            sortByOrdinal = true;
                        }
                        columns.Add(column);
                    }
                }
            }
            
            // new 2011 - similar to list sort in RequirementTemplate - will only sort if an ordinal is found
            if (sortByOrdinal)
            {
                // Example: ordinals 3, 1, 2 sort to 1, 2, 3; List.Sort is not stable, so columns
                // with equal ordinals may swap places.
                columns.Sort((column_data1, column_data2) =>
                    column_data1.Ordinal.CompareTo(column_data2.Ordinal));
            }
        }

        // performs a query based query_type, which determines BLL operation - reading or inserting
        private DataSet DoQuery(SqlCeCommand sqlCommand, TQueryType query_type, Object obj, Type type, ref int id)
        {
            // Every caller here holds data_lock. READ fills a new DataSet from the command. WRITE
            // executes the command, then reuses it for SELECT @@IDENTITY and stores that value in
            // id when it is not DBNull, so a write returns the one-row identity table, not data.
            string sql = sqlCommand.CommandText;

            // use a data set to collate data from the (potentially) multiple tableadapters involved in the query
            DataSet results = new DataSet();

            if (!connection.IsOpen())                                                 // should not be required, but ensures connection open before attempting data operation
                connection.Open();

            SqlCeDataAdapter sqlAdapter = new SqlCeDataAdapter();

            // handle reading - parameterised query
            if (query_type == TQueryType.READ)
            {
                // attach parameter values
                if (sqlCommand.Parameters.Count > 0)
                    sql_generator.AttachParameterValues(sqlCommand, obj);
                sqlAdapter.SelectCommand = sqlCommand;
            }

            // handle insert exception clause, even if its a generic one passsed in at this stage
            else if (query_type == TQueryType.WRITE)
            {
                // in certain situation (delete), obj is not used, but is needed to enable an insert query to be called (which queries are boring)
                if (obj != null)
                {
                    sql_generator.AttachParameterValues(sqlCommand, obj);
                }
                sqlAdapter.InsertCommand = sqlCommand;
            }

            sqlCommand.Connection = connection.Connection ;    // why is this done here as well as in connection.Open?

            switch (query_type)
            {
                case TQueryType.READ:
                    // execute adapter
                    sqlAdapter.Fill(results);
                    break;
                case TQueryType.WRITE:
                    sqlCommand.ExecuteNonQuery();

                    // get identity inserted
                    sqlCommand.CommandText = "SELECT @@IDENTITY";
                    // Changing CommandText keeps the attached parameters; @@IDENTITY returns the
                    // last identity generated on this connection, which can come from an earlier
                    // insert, or DBNull if there was none.
                    sqlAdapter.SelectCommand = sqlCommand;
                    sqlAdapter.Fill(results);
                    // note not the most efficient way to get value back, but currently only used to return an id
                    if (results.Tables[0].Rows[0][0] != System.DBNull.Value)
                        id = Convert.ToInt32(results.Tables[0].Rows[0][0]);
                    break;
            }


            if (!keep_connection_open)                                              // added for batch / other long operations, where db connection is not automatically opened and closed
                connection.Close();                                                 // if not then connection.Close() will be called earlier
            sqlAdapter.Dispose();               // releases the adapter

            return results;
        }

        // private variables and methods
        private enum TQueryType { READ, WRITE };

    }
}
