using System.Data;
using System.IO;
using System.Data.SqlServerCe;

namespace ServiceTool.DataAccess
{
	/// <summary>
	/// Owns one SqlCeConnection over a data.sdf file and serialises Open and Close on a private
	/// lock.
	/// </summary>
	public class DatabaseConnection
	{
		private const string DATABASE_CONNECTION_STRING = @"Data Source='c:\Temp\data.sdf'; Persist Security Info = false";
		private const string connString = "Data Source='Test.sdf'; LCID=1033; Password=\"<password>\"; Encrypt = TRUE;";

		private SqlCeConnection connection; // holds the connection to the database
		public SqlCeConnection Connection
		{
			get { return connection; }
		}
		
		private string database_connection_string; // the connection string
		public string ConnectionString
		{
			get { return database_connection_string; }
			set { database_connection_string = value; }
		}

		private string database_path;
		public string DatabasePath
		{
			get { return this.database_path; }
			set { this.database_path = value; }
		}

		private object database_lock = new object(); // lock for database

		/// <summary>Initializes a new instance of the <see cref="DatabaseConnection"/> class.</summary>
		/// <param name="create_tables">if set to <value>true</value> if we want to recreate database.</param>
		/// <param name="database_path">The database_path.</param>
		public DatabaseConnection( bool create_tables, string database_path )
		{
			this.CreateDatabase( create_tables, database_path );
		}

		/// <summary>
		/// Creates a new database
		/// </summary>
		/// <param name="create_tables">if set to <c>true</c> tables will be created.</param>
		/// <returns></returns>
		public bool CreateDatabase( bool create_tables, string database_path )
		{
			bool ret_value = true;

			// The file name is always data.sdf under the given folder, so two instances on one
			// folder share and delete the same file.
			this.database_path = database_path + "\\data.sdf";
			database_connection_string = @"Data Source='" + this.database_path + "'; Persist Security Info = false";

			// When true, any existing file is deleted and a new empty database created, so all
			// stored data is lost.
			if( create_tables )
			{
				if( File.Exists( this.database_path ) )
				{
					File.Delete( this.database_path ); // delete database file
				}
				SqlCeEngine en = new SqlCeEngine( database_connection_string );
				en.CreateDatabase();      // create new database file
				en.Dispose();
			}

			// The connection is only constructed here, not opened, and a second call disposes the
			// old one before replacing it.
			if( this.connection != null )
			{
				this.connection.Dispose();
			}
			this.connection = new SqlCeConnection( database_connection_string );

			return ret_value;
		}

		/// <summary>
		/// Cleanups the database after application exit. Deletes the database
		/// from drive.
		/// </summary>
		public void Cleanup()
		{
			// Deletes the file without closing the connection first, so callers should close or
			// dispose before calling this.
			if( File.Exists( database_path ) )
			{
				File.Delete( database_path ); // delete database file
			}
		}

		/// <summary>
		/// Determines whether connection is open.
		/// </summary>
		/// <returns>
		/// 	<c>true</c> if [is open]; otherwise, <c>false</c>.
		/// </returns>
		public bool IsOpen()
		{
			bool ret_value = false;

			// if connection state is open return true
			if( connection.State == ConnectionState.Open )
			{
				ret_value = true;
			}

			return ret_value;
		}

		/// <summary>
		/// Open connection.
		/// </summary>
		public void Open()
		{
			lock( database_lock )
			{
				connection.Open(); // open connection
			}  // critical section
		}

		/// <summary>
		/// Close connection.
		/// </summary>
		public void Close()
		{
			lock( database_lock )
			{
				connection.Close(); // closes the connection
			} // critical section
		}

		public void Dispose()
		{
			// Close runs first so the file handle is released under the lock before the object is
			// disposed.
			Close();                // close database
			connection.Dispose();   // dispose from memory
			connection = null;		// set to null
		}
	}
}
