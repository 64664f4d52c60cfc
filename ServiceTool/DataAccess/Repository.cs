using System;
using System.Collections.Generic;
using System.Data;
using System.IO;

namespace ServiceTool.DataAccess
{
	/// <summary>
	/// Sends every operation either to DatabaseActions or to an in-memory RamTable, chosen once in
	/// the constructor and never changed.
	/// </summary>
	public class Repository
	{
		public enum Repositories
		{
			Database,
			RamTable
		};

		private DatabaseConnection db_connection;

		private string database_path;
		public string DatabasePath
		{
			get { return this.database_path; }
		}

		public bool KeepConnectionOpen
		{
			set
			{
				this.SetKeepConnectionOpen( value );
			}
		}

		public DatabaseConnection DatabaseConnection
		{
			get { return db_connection; }
		}

		private DatabaseActions database_action;

		private Repositories repository_type;

		/// <summary>
		/// Always created, even for the Database kind, where it stays unused.
		/// </summary>
		private RamTable ram_table = new RamTable();

		private bool keep_connection_open = false;

		/// <summary>Initializes a new instance of the <see cref="Repository"/> class.</summary>
		/// <param name="repository_type">Type of the repository.</param>
		public Repository( Repositories repository_type, string database_path )
		{
			// Always true, so building a Database repository deletes and recreates data.sdf in the
			// given folder on every construction.
			bool create_tables = true;
			this.repository_type = repository_type;

			// For the RamTable kind the connection, path and DatabaseActions stay null, so members
			// that reach them throw a NullReferenceException.
			if( repository_type == Repositories.Database )
			{
				this.db_connection = new DatabaseConnection( create_tables, database_path );
				this.database_path = database_path;
				this.database_action = new DatabaseActions(this.db_connection );
			}
		}

		/// <summary>Cleanups this repository.</summary>
		public void CleanUp()
		{
			if( this.repository_type == Repositories.Database )
			{
				this.db_connection.Cleanup();
			}
		}

		/// <summary>
		/// Stores the flag, then passes it to DatabaseActions, and for RamTable throws after the
		/// flag has already been stored.
		/// </summary>
		public void SetKeepConnectionOpen( bool value )
		{
			this.keep_connection_open = value;

			switch( this.repository_type )
			{

				case Repositories.Database:
					this.database_action.KeepConnectionOpen = value;
					break;

				case Repositories.RamTable:
					// The fields are already set when this throws, so a caller that catches it
					// still holds the new value.
					throw new NotImplementedException( string.Format( "SetKeepConnectionOpen is not implemented for RamTable" ) );
			}
		}

		/// <summary>
		/// Creates a new data adapter.
		/// </summary>
		/// <param name="name"></param>
		/// <param name="select_command"></param>
		public void CreateDataAdapter( string name, string select_command, DatabaseConnection connection )
		{
			// Data-adapter, dataset, relation, XML and raw SQL operations exist only for Database,
			// and RamTable throws NotImplementedException.
			switch( this.repository_type )
			{

				case Repositories.Database:
					this.database_action.CreateDataAdapter( name, select_command, connection );
					break;

				case Repositories.RamTable:
					throw new NotImplementedException( string.Format( "CreateDataAdapter is not implemented for RamTable" ) );
			}
		}
		
		/// <summary>
		/// Fills the adapter.
		/// </summary>
		/// <param name="dataset_name"></param>
		/// <param name="name"></param>
		public void FillAdapter( string dataset_name, string name )
		{
			switch( this.repository_type )
			{

				case Repositories.Database:
					this.database_action.FillAdapter( dataset_name, name );
					break;

				case Repositories.RamTable:
					throw new NotImplementedException( string.Format( "FillAdapter is not implemented for RamTable" ) );
			}
		}

		/// <summary>
		/// Creates a new dataset.
		/// </summary>
		/// <param name="name"></param>
		public void CreateDataSet( string name )
		{
			switch( this.repository_type )
			{

				case Repositories.Database:
					this.database_action.CreateDataSet( name );
					break;

				case Repositories.RamTable:
					throw new NotImplementedException( string.Format( "CreateDataSet is not implemented for RamTable" ) );
			}
		}

		/// <summary>
		/// Clears the dataset.
		/// </summary>
		/// <param name="dataset_name"></param>
		public void ClearDataSet( string dataset_name )
		{
			switch( this.repository_type )
			{

				case Repositories.Database:
					this.database_action.ClearDataSet( dataset_name );
					break;

				case Repositories.RamTable:
					throw new NotImplementedException( string.Format( "ClearDataSet is not implemented for RamTable" ) );
			}
		}

		/// <summary>
		/// Creates a relation between two tables
		/// </summary>
		/// <param name="dataset_name"></param>
		/// <param name="table1"></param>
		/// <param name="table2"></param>
		/// <param name="column1"></param>
		/// <param name="column2"></param>
		public void CreateRelation( string dataset_name, string table1, string table2, string column1, string column2 )
		{
			switch( this.repository_type )
			{

				case Repositories.Database:
					this.database_action.CreateRelation( dataset_name, table1, table2, column1, column2 );
					break;

				case Repositories.RamTable:
					throw new NotImplementedException( string.Format( "CreateRelation is not implemented for RamTable" ) );
			}
		}

		/// <summary>
		/// Writes to xml.
		/// </summary>
		/// <param name="dataset_name">Name of the dataset.</param>
		/// <param name="memory_stream">The memory_stream.</param>
		public void WriteXml( string dataset_name, MemoryStream memory_stream )
		{
			switch( this.repository_type )
			{
				case Repositories.Database:
					this.database_action.WriteXml( dataset_name, memory_stream );
					break;

				case Repositories.RamTable:
					throw new NotImplementedException( string.Format( "WriteXml is not implemented for RamTable" ) );
			}
		}

		/// <summary>
		/// Creates the table.
		/// </summary>
		/// <param name="type">The type.</param>
		public void CreateTable( Type type )
		{
			switch( this.repository_type )
			{

				case Repositories.Database:
					this.database_action.CreateTable( type );
					break;

				case Repositories.RamTable:
					this.ram_table.CreateTable( type );
					break;
			}
		}
		
		/// <summary>
		/// For RamTable this overload does nothing, so no named table is created and later calls on
		/// that type rely on the type alone.
		/// </summary>
		public void CreateTable( Type type, string name )
		{
			switch( this.repository_type )
			{

				case Repositories.Database:
					this.database_action.CreateTable( type, name );
					break;

				case Repositories.RamTable:
					break;
			}
		}

		/// <summary>
		/// Clears the table.
		/// </summary>
		/// <param name="type">The type.</param>
		public void ClearTable( Type type )
		{
			switch( this.repository_type )
			{

				case Repositories.Database:
					this.database_action.ClearTable( type );
					break;

				case Repositories.RamTable:
					this.ram_table.ClearTable( type );
					break;
			}
        }

		/// <summary>
		/// Inserts the specified object into a give table.
		/// </summary>
		/// <param name="obj">The object.</param>
		/// <param name="type">The type.</param>
		public int Insert( object obj, Type type )
		{
			// Stays -1 only if repository_type is outside both enum values, because each case
			// assigns it.
			int identity = -1;
			switch( this.repository_type )
			{

				case Repositories.Database:
					identity = this.database_action.Insert( obj, type );
					break;

				case Repositories.RamTable:
					// RamTable returns its own value, which Convert.ToInt32 turns into an int, so
					// a value outside the int range throws OverflowException.
					identity = Convert.ToInt32(this.ram_table.Insert( obj, type ) );
					break;
			}
			return identity;
		}
		
		/// <summary>
		/// Inserts the object as GUID.
		/// </summary>
		/// <param name="obj"></param>
		/// <param name="type"></param>
		public void InsertAsGuid( object obj, Type type )
		{
			switch( this.repository_type )
			{

				case Repositories.Database:
					// The true argument selects the GUID insert path, and no identity is returned
					// on either branch.
					this.database_action.Insert( obj, type, true );
					break;

				case Repositories.RamTable:
					this.ram_table.Insert( obj, type );
					break;
			}
		}

		/// <summary>
		/// Bulk inserts the specified objects.
		/// </summary>
		/// <param name="objects">The objects.</param>
		/// <param name="type">The type.</param>
		public void BulkInsert( IList<object> objects, Type type )
		{
			// The collected identities are thrown away, so use the ref overload when the new keys
			// are needed.
			IList<int> ids = new List<int>();
			switch( this.repository_type )
			{

				case Repositories.Database:
					this.database_action.BulkInsert( objects, type, ref ids );
					break;

				case Repositories.RamTable:
					this.ram_table.BulkInsert( objects, type, ref ids );
					break;
			}
		}

		/// <summary>
		/// Bulk inserts the specified objects.
		/// </summary>
		/// <param name="objects">The objects.</param>
		/// <param name="type">The type.</param>
		public void BulkInsert( IList<object> objects, Type type, ref IList<int> identities )
		{
			switch( this.repository_type )
			{

				case Repositories.Database:
					this.database_action.BulkInsert( objects, type, ref identities );
					break;

				case Repositories.RamTable:
					this.ram_table.BulkInsert( objects, type, ref identities );
					break;
			}
		}

		public void BulkInsert( IList<object> objects, Type type, ref IList<Guid> identities )
		{
			switch( this.repository_type )
			{

				case Repositories.Database:
					this.database_action.BulkInsert( objects, type, ref identities );
					break;

				case Repositories.RamTable:
					this.ram_table.BulkInsert( objects, type, ref identities );
					break;
			}
		}

		/// <summary>
		/// Updates the specified object in a given table.
		/// </summary>
		/// <param name="obj">The object.</param>
		/// <param name="type">The type.</param>
		public void Update( object obj, Type type )
		{
			switch( this.repository_type )
			{

				case Repositories.Database:
					this.database_action.Update( obj, type );
					break;

				case Repositories.RamTable:
					this.ram_table.Update( obj, type );
					break;
			}
		}

		/// <summary>
		/// Updates all the objects in the given table.
		/// </summary>
		/// <param name="objects">The objects.</param>
		/// <param name="type">The type.</param>
		public void BulkUpdate( IList<object> objects, Type type )
		{
			switch( this.repository_type )
			{

				case Repositories.Database:
					this.database_action.BulkUpdate( objects, type );
					break;

				case Repositories.RamTable:
					this.ram_table.BulkUpdate( objects, type );
					break;
			}
		}
		
		/// <summary>
		/// Updates the specified column, with the column_name value for all the objects in the data base.
		/// </summary>
		/// <param name="objects">The objects.</param>
		/// <param name="type">The type.</param>
		/// <param name="column_name">Name of the column.</param>
		public void BulkUpdate( IList<object> objects, Type type, string column_name )
		{
			switch( this.repository_type )
			{

				case Repositories.Database:
					this.database_action.BulkUpdate( objects, type, column_name );
					break;

				case Repositories.RamTable:
					this.ram_table.BulkUpdate( objects, type, column_name );
					break;
			}
		}

		public void BulkUpdate( string query, string column_name, IList<object> objects )
		{
			switch( this.repository_type )
			{

				case Repositories.Database:
					this.database_action.BulkUpdate( query, column_name, objects );
					break;

				// Silently does nothing for RamTable, so query-driven bulk updates have no effect
				// there.
				case Repositories.RamTable:
					break;
			}
		}

		public void QueryUpdateColumn( Type type, string column_name, string query, object value )
		{
			switch( this.repository_type )
			{

				case Repositories.Database:
					this.database_action.QueryUpdateColumn( type, column_name, query, value );
					break;

				case Repositories.RamTable:
					this.ram_table.QueryUpdateColumn( type, column_name, query, value );
					break;
			}
		}

		/// <summary>
		/// Deletes from the specified table given the specified condition
		/// </summary>
		/// <param name="type"></param>
		/// <param name="condition"></param>
		public void Delete( Type type, string condition )
		{
			switch( this.repository_type )
			{

				case Repositories.Database:
					this.database_action.Delete( type, condition );
					break;

				case Repositories.RamTable:
					this.ram_table.Delete( type, condition );
					break;
			}
		}

		/// <summary>
		/// Deletes the specified object.
		/// </summary>
		/// <param name="obj">The object.</param>
		/// <param name="type">The type.</param>
		public void Delete( object obj, Type type )
		{
			switch( this.repository_type )
			{

				case Repositories.Database:
					this.database_action.Delete( obj, type );
					break;

				case Repositories.RamTable:
					this.ram_table.Delete( obj, type );
					break;
			}
		}

		/// <summary>
		/// Select all objects from given table.
		/// </summary>
		/// <param name="type">The type.</param>
		public DataSet Select( Type type )
		{
			DataSet ret_value = null;
			switch( this.repository_type )
			{

				case Repositories.Database:
					// Passing null for both object and query asks DatabaseActions for the whole
					// table, the same path Query uses with a query string.
					ret_value = this.database_action.Select( null, type, null );
					break;

				case Repositories.RamTable:
					ret_value = this.ram_table.Select( type );
					break;
			}
			return ret_value;
		}

		/// <summary>
		/// Selects the specified obj.
		/// </summary>
		/// <param name="obj">The obj.</param>
		/// <param name="type">The type.</param>
		/// <returns>the selected data</returns>
		public DataSet Select( object obj, Type type )
		{
			DataSet ret_value = null;
			switch( this.repository_type )
			{

				case Repositories.Database:
					ret_value = this.database_action.Select( obj, type );
					break;

				case Repositories.RamTable:
					ret_value = this.ram_table.Select( obj, type );
					break;
			}
			return ret_value;
		}

		/// <summary>
		/// Select using the given query.
		/// </summary>
		/// <param name="type">The type.</param>
		/// <param name="query">The query.</param>
		public DataSet Query( Type type, string query )
		{
			DataSet ret_value = null;
			switch( this.repository_type )
			{

				case Repositories.Database:
					ret_value = this.database_action.Select( null, type, query );
					break;

				case Repositories.RamTable:
					ret_value = this.ram_table.Query( type, query );
					break;
			}
			return ret_value;
		}

		/// <summary>
		/// Returns the result of a raw query string and never maps it to a Type, unlike Query.
		/// </summary>
		public DataSet SqlQuery( string query )
		{
			DataSet ret_value = null;
			switch( this.repository_type )
			{

				case Repositories.Database:
					ret_value = this.database_action.Query( query );
					break;

				case Repositories.RamTable:
					throw new NotImplementedException();
			}
			return ret_value;
		}

		/// <summary>
		/// Gets the table columns.
		/// </summary>
		/// <param name="type">The type.</param>
		/// <returns></returns>
		public DataColumnCollection GetTableColumns( Type type )
		{
			DataColumnCollection ret_value = null;
			switch( this.repository_type )
			{

				case Repositories.Database:
					ret_value = this.database_action.GetTableColumns( type );
					break;

				case Repositories.RamTable:
					ret_value = this.ram_table.GetTableColumns( type );
					break;
			}
			return ret_value;
		}

		/// <summary>
		/// Gets the table.
		/// </summary>
		/// <param name="type">The type.</param>
		/// <returns></returns>
		public DataTable GetTable( Type type )
		{
			DataTable ret_value = null;
			switch( this.repository_type )
			{

				case Repositories.Database:
					ret_value = this.database_action.GetTable( type );
					break;

				case Repositories.RamTable:
					ret_value = this.ram_table.GetTable( type );
					break;
			}
			return ret_value;
		}

		/// <summary>
		/// Gets the view.
		/// </summary>
		/// <param name="type">The type.</param>
		/// <returns></returns>
		public DataView GetView( Type type )
		{
			DataView ret_value = null;
			switch( this.repository_type )
			{

				case Repositories.Database:
					ret_value = this.database_action.GetView( type );
					break;

				case Repositories.RamTable:
					ret_value = this.ram_table.GetView( type );
					break;
			}
			return ret_value;
		}
	}
}
