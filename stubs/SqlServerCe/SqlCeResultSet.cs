// Stand-in for System.Data.SqlServerCe: the updatable result set, kept as the rows of its query
// read into memory, each with its SQLite rowid; inserts, updates and deletes go to the table.
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public class SqlCeUpdatableRecord
    {
        internal readonly Dictionary<int, object> Values = new Dictionary<int, object>();

        public void SetInt32(int ordinal, int value) { Values[ordinal] = value; }
        public void SetDecimal(int ordinal, decimal value) { Values[ordinal] = value; }
        public void SetBoolean(int ordinal, bool value) { Values[ordinal] = value; }
        public void SetString(int ordinal, string value) { Values[ordinal] = value; }
        public void SetGuid(int ordinal, Guid value) { Values[ordinal] = value; }
        public void SetDateTime(int ordinal, DateTime value) { Values[ordinal] = value; }

        /// <summary>
        /// This stub ignores fieldOffset, so the field gets only these bytes, starting from its
        /// beginning. SQL Server CE writes them at that offset in the field. Here length is also
        /// cut to the bytes left in the buffer after bufferOffset.
        /// </summary>
        public void SetBytes(int ordinal, long fieldOffset, byte[] buffer, int bufferOffset, int length)
        {
            byte[] bytes = new byte[Math.Min(length, buffer.Length - bufferOffset)];
            Array.Copy(buffer, bufferOffset, bytes, 0, bytes.Length);
            Values[ordinal] = bytes;
        }
    }

    public class SqlCeResultSet
    {
        private readonly SqlCeConnection connection;
        private readonly string table;
        private readonly List<string> columns = new List<string>();
        private readonly List<object[]> rows = new List<object[]>();
        private readonly Dictionary<int, object> changes = new Dictionary<int, object>();
        private int position = -1;
        private object[] current;

        internal SqlCeResultSet(SqlCeCommand command)
        {
            connection = command.Connection;
            table = Regex.Match(command.CommandText, @"\bFROM\s+\[?(\w+)", RegexOptions.IgnoreCase).Groups[1].Value;
            SqlCeCommand select = new SqlCeCommand(Regex.Replace(command.CommandText, @"^\s*SELECT\s+", "SELECT rowid AS __rowid, ", RegexOptions.IgnoreCase));
            select.Connection = connection;
            foreach (SqlCeParameter parameter in command.Parameters.All)
            {
                select.Parameters.Add(parameter.ParameterName, parameter.Value);
            }
            using (SqliteCommand sqlite = select.ToSqlite())
            using (SqliteDataReader reader = sqlite.ExecuteReader())
            {
                for (int i = 1; i < reader.FieldCount; i++)
                {
                    columns.Add(reader.GetName(i));
                }
                while (reader.Read())
                {
                    object[] row = new object[reader.FieldCount];
                    reader.GetValues(row);
                    rows.Add(row);
                }
            }
        }

        public bool Read()
        {
            changes.Clear();
            position++;
            current = position < rows.Count ? rows[position] : null;
            return current != null;
        }

        public int GetOrdinal(string name)
        {
            int ordinal = columns.FindIndex(c => string.Equals(c, name, StringComparison.OrdinalIgnoreCase));
            if (ordinal < 0)
            {
                throw new IndexOutOfRangeException(name);
            }
            return ordinal;
        }

        public void SetValue(int ordinal, object value)
        {
            changes[ordinal] = value;
        }

        public int GetInt32(int ordinal)
        {
            return Convert.ToInt32(current[ordinal + 1]);
        }

        public Guid GetGuid(int ordinal)
        {
            object value = current[ordinal + 1];
            return value is Guid ? (Guid)value : new Guid(Convert.ToString(value));
        }

        public SqlCeUpdatableRecord CreateRecord()
        {
            return new SqlCeUpdatableRecord();
        }

        public void Update()
        {
            if (changes.Count > 0)
            {
                Execute("UPDATE [" + table + "] SET " + string.Join(", ", changes.Keys.Select(o => "[" + columns[o] + "] = @p" + o))
                    + " WHERE rowid = @rowid", changes, current[0]);
                foreach (KeyValuePair<int, object> change in changes)
                {
                    current[change.Key + 1] = change.Value;
                }
                changes.Clear();
            }
        }

        public void Delete()
        {
            Execute("DELETE FROM [" + table + "] WHERE rowid = @rowid", new Dictionary<int, object>(), current[0]);
        }

        /// <summary>
        /// Adds the record to the table and stands on the new row, so that column 0 reads its key.
        /// </summary>
        public void Insert(SqlCeUpdatableRecord record, DbInsertOptions options)
        {
            Execute("INSERT INTO [" + table + "] (" + string.Join(", ", record.Values.Keys.Select(o => "[" + columns[o] + "]"))
                + ") VALUES (" + string.Join(", ", record.Values.Keys.Select(o => "@p" + o)) + ")", record.Values, null);
            // KeepCurrentPosition leaves the cursor where it was.
            if (options != DbInsertOptions.PositionOnInsertedRow)
                return;
            using (SqliteCommand select = new SqliteCommand("SELECT rowid, * FROM [" + table + "] WHERE rowid = last_insert_rowid()", connection.Inner))
            using (SqliteDataReader reader = select.ExecuteReader())
            {
                reader.Read();
                current = new object[reader.FieldCount];
                reader.GetValues(current);
            }
        }

        private void Execute(string sql, Dictionary<int, object> values, object rowid)
        {
            using (SqliteCommand command = new SqliteCommand(sql, connection.Inner))
            {
                foreach (KeyValuePair<int, object> value in values)
                {
                    command.Parameters.Add(new SqliteParameter("@p" + value.Key, value.Value ?? DBNull.Value));
                }
                command.Parameters.Add(new SqliteParameter("@rowid", rowid ?? DBNull.Value));
                command.ExecuteNonQuery();
            }
        }
    }
}
