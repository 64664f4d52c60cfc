// Stand-in for System.Data.SqlServerCe (SQL Server Compact), which no registry serves. It keeps
// only the members that ServiceTool calls and hands the work on to SQLite through Mono.Data.Sqlite.
using System.Data.Common;
using System.IO;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    /// <summary>
    /// Creates the empty database file that a connection string names, and its folder where no
    /// installer has made it.
    /// </summary>
    public class SqlCeEngine : IDisposable
    {
        private readonly string path;

        public SqlCeEngine(string connectionString)
        {
            path = SqlCeConnection.DataSource(connectionString);
        }

        public void CreateDatabase()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            SqliteConnection.CreateFile(path);
        }

        /// <summary>The engine holds nothing open once the file is made.</summary>
        public void Dispose()
        {
        }
    }

    /// <summary>
    /// A connection to one database file. GUIDs are kept as text, so that the literal GUIDs in the
    /// given SQL compare with the stored ones.
    /// </summary>
    public class SqlCeConnection : IDisposable
    {
        internal SqliteConnection Inner { get; private set; }

        public SqlCeConnection(string connectionString)
        {
            Inner = new SqliteConnection("Data Source=" + DataSource(connectionString)
                + ";Version=3;BinaryGUID=False;Synchronous=Off;Journal Mode=Memory;Default Timeout=30");
        }

        public ConnectionState State
        {
            get { return Inner.State; }
        }

        public void Open()
        {
            Inner.Open();
        }

        public void Close()
        {
            Inner.Close();
        }

        public void Dispose()
        {
            Inner.Dispose();
        }

        /// <summary>
        /// The file path in a SQL Server CE connection string, whose value may be quoted and whose
        /// folders may be separated by backslashes.
        /// </summary>
        internal static string DataSource(string connectionString)
        {
            DbConnectionStringBuilder builder = new DbConnectionStringBuilder();
            builder.ConnectionString = connectionString;
            return Convert.ToString(builder["Data Source"]).Replace('\\', Path.DirectorySeparatorChar);
        }
    }
}
