using System;

namespace Advanced.Types
{
	[Serializable()]
	public class IndexedValue
	{
		private object value;
		private object index;

		/// <summary>
		/// Value should be of type (byte|ushort|sbyte|double|float|uint|ulong|long|string|int|short)
		/// </summary>
		public object Value
		{
			get
			{
				return value;
			}
			set
			{
				this.value = value;
			}
		}

		/// <summary>
		/// Index should be of type (ushort|ulong|long|string|int)
		/// </summary>
		public object Index
		{
			get
			{
				return index;
			}
			set
			{
				index = value;
			}
		}

		public IndexedValue()
		{
			this.value = null;
			this.index = null;
		}

		public IndexedValue(object index, object value)
		{
			this.index = index;
			this.value = value;
		}

		public override string ToString()
		{
			return Convert.ToString(value);
		}
	}
}
