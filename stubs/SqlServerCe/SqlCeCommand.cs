// Stand-in for System.Data.SqlServerCe: commands, parameters and the data adapter, translating
// the SQL Server CE dialect that ServiceTool's SQL uses into SQLite's.
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public enum ResultSetOptions
    {
        None = 0,
        Updatable = 1,
        Scrollable = 2,
    }

    public enum DbInsertOptions
    {
        KeepCurrentPosition = 0,
        PositionOnInsertedRow = 1,
    }

    public class SqlCeParameter
    {
        public string ParameterName { get; set; }
        public SqlDbType? SqlDbType { get; set; }
        public object Value { get; set; }
        public int Size { get; set; }
    }

    public class SqlCeParameterCollection
    {
        private readonly List<SqlCeParameter> parameters = new List<SqlCeParameter>();

        public int Count
        {
            get { return parameters.Count; }
        }

        public SqlCeParameter this[string name]
        {
            get { return parameters[IndexOf(name)]; }
        }

        public SqlCeParameter Add(string name, SqlDbType type)
        {
            return Add(new SqlCeParameter { ParameterName = name, SqlDbType = type });
        }

        public SqlCeParameter Add(string name, object value)
        {
            return Add(new SqlCeParameter { ParameterName = name, Value = value });
        }

        public int IndexOf(string name)
        {
            return parameters.FindIndex(p => string.Equals(p.ParameterName, name, StringComparison.OrdinalIgnoreCase));
        }

        internal IEnumerable<SqlCeParameter> All
        {
            get { return parameters; }
        }

        private SqlCeParameter Add(SqlCeParameter parameter)
        {
            parameters.Add(parameter);
            return parameter;
        }
    }

    public class SqlCeCommand
    {
        public SqlCeCommand()
        {
            Parameters = new SqlCeParameterCollection();
        }

        public SqlCeCommand(string commandText) : this()
        {
            CommandText = commandText;
        }

        public string CommandText { get; set; }
        public SqlCeConnection Connection { get; set; }
        public SqlCeParameterCollection Parameters { get; private set; }

        public int ExecuteNonQuery()
        {
            using (SqliteCommand command = ToSqlite())
            {
                return command.ExecuteNonQuery();
            }
        }

        public SqlCeResultSet ExecuteResultSet(ResultSetOptions options)
        {
            // The options are ignored in this stub, and the result set it returns always takes
            // updates, inserts and deletes. SQL Server CE allows changes only when Updatable is
            // given.
            return new SqlCeResultSet(this);
        }

        /// <summary>
        /// The same statement for SQLite: the SQL translated, the parameters typed from their
        /// SqlDbType, or from their value where none was given.
        /// </summary>
        internal SqliteCommand ToSqlite()
        {
            SqliteCommand command = new SqliteCommand(Translate(CommandText), Connection.Inner);
            foreach (SqlCeParameter parameter in Parameters.All)
            {
                SqliteParameter sqlite = new SqliteParameter(parameter.ParameterName, parameter.Value ?? DBNull.Value);
                if (parameter.SqlDbType.HasValue && !(parameter.Value is Type))
                {
                    sqlite.DbType = ToDbType(parameter.SqlDbType.Value);
                }
                command.Parameters.Add(sqlite);
            }
            return command;
        }

        private static DbType ToDbType(SqlDbType type)
        {
            switch (type)
            {
                case SqlDbType.Int: return DbType.Int32;
                case SqlDbType.Bit: return DbType.Boolean;
                case SqlDbType.UniqueIdentifier: return DbType.Guid;
                case SqlDbType.DateTime: return DbType.DateTime;
                case SqlDbType.Decimal: return DbType.Decimal;
                case SqlDbType.Binary: return DbType.Binary;
                default: return DbType.String;
            }
        }

        /// <summary>
        /// SQL Server CE's dialect, as the given SQL uses it, in SQLite's words: identity keys,
        /// @@IDENTITY (NULL where this connection inserted nothing), TOP(n), DELETE without FROM,
        /// and bracketed names with blanks inside.
        /// </summary>
        internal static string Translate(string sql)
        {
            sql = Regex.Replace(sql, @"\bInt\s+IDENTITY\s+PRIMARY\s+KEY\b", "INTEGER PRIMARY KEY AUTOINCREMENT", RegexOptions.IgnoreCase);
            sql = Regex.Replace(sql, @"@@IDENTITY\b", "NULLIF(last_insert_rowid(), 0)", RegexOptions.IgnoreCase);
            sql = Regex.Replace(sql, @"\[\s*([^\]]*?)\s*\]", "[$1]");
            sql = Regex.Replace(sql, @"^\s*DELETE\s+(?!FROM\b)", "DELETE FROM ", RegexOptions.IgnoreCase);
            Match top = Regex.Match(sql, @"\bSELECT\s+TOP\s*\(?\s*(\d+)\s*\)?", RegexOptions.IgnoreCase);
            if (top.Success)
            {
                // SQL Server CE runs TOP itself. Here the TOP becomes a LIMIT at the end of the
                // whole statement, so SELECT TOP (5) Name FROM T ORDER BY Name reads SELECT Name
                // FROM T ORDER BY Name LIMIT 5.
                sql = sql.Remove(top.Index, top.Length).Insert(top.Index, "SELECT") + " LIMIT " + top.Groups[1].Value;
            }
            return sql;
        }
    }

    public class SqlCeDataAdapter : IDisposable
    {
        public SqlCeDataAdapter()
        {
        }

        public SqlCeDataAdapter(string selectCommandText, SqlCeConnection connection)
        {
            SelectCommand = new SqlCeCommand(selectCommandText) { Connection = connection };
        }

        public SqlCeCommand SelectCommand { get; set; }
        public SqlCeCommand InsertCommand { get; set; }

        public int Fill(DataSet dataSet)
        {
            using (SqliteDataAdapter adapter = new SqliteDataAdapter(SelectCommand.ToSqlite()))
            {
                return adapter.Fill(dataSet);
            }
        }

        public int Fill(DataSet dataSet, string srcTable)
        {
            using (SqliteDataAdapter adapter = new SqliteDataAdapter(SelectCommand.ToSqlite()))
            {
                return adapter.Fill(dataSet, srcTable);
            }
        }

        public void Dispose()
        {
        }
    }
}
