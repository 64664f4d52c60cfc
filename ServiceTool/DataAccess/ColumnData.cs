using System;

namespace ServiceTool.DataAccess
{
	/// <summary>
	/// Describes one column of a table: name, .NET type, position and key, identity and null flags.
	/// </summary>
	public class ColumnData
	{
		/// <summary>
		/// Gets or sets the Name of the column.
		/// </summary>
		/// <value>The name.</value>
		public string Name
		{
			get { return name; }
			set { name = value; }
		}
		private string name;

		/// <summary>
		/// Gets or sets the type.
		/// </summary>
		/// <value>The type.</value>
		public Type Type
		{
			get { return this.type; }
			set { this.type = value; }
		}
		private Type type;

		/// <summary>
		/// Gets or sets the Ordinal.
		/// </summary>
		/// <value>The ordinal.</value>
		public int Ordinal
		{
			get { return ordinal; }
			set { ordinal = value; }
		}
		private int ordinal;

		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="ColumnData"/> is primary.
		/// </summary>
		/// <value>
		/// 	<c>true</c> if primary; otherwise, <c>false</c>.
		/// </value>
		public bool IsPrimaryKey
		{
			get { return is_primary_key; }
			set { is_primary_key = value; }
		}
		private bool is_primary_key;

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="ColumnData"/> is identity.
        /// </summary>
        /// <value><c>true</c> if identity; otherwise, <c>false</c>.</value>
        public bool IsIdentity
        {
            get { return is_identity; }
            set { is_identity = value; }
        }
        private bool is_identity;

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="ColumnData"/> is nullable.
        /// </summary>
        /// <value><c>true</c> if nullable; otherwise, <c>false</c>.</value>
        public bool IsNullable
        {
            get { return is_nullable; }
            set { is_nullable = value; }
        }
        private bool is_nullable;

		/// <summary>
		/// Initializes a new instance of the <see cref="ColumnData"/> class.
		/// </summary>
		public ColumnData()
		{
		}
	}
}
