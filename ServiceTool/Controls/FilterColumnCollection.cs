/*
 * A typed list of FilterColumn built on CollectionBase, with an ItemAdded event after each Add, a
 * Remove that ignores bad indexes, and lookup by position or by column name.
 */
using System.Collections;

namespace ServiceTool.Controls
{
	/// <summary>
	/// Summary description for FilterColumnCollection.
	/// </summary>
	public class FilterColumnCollection : CollectionBase
	{
        public event System.EventHandler ItemAdded;

        /// <summary>
        /// ItemAdded fires only from this method; assigning through the indexer or the inherited
        /// IList members raises nothing.
        /// </summary>
        public int Add( FilterColumn item )
        {
            int i = List.Add( item );
            if (ItemAdded != null)
            {
                ItemAdded(this, new System.EventArgs());
            }
			return i;
		}
        /// <summary>
        /// An out-of-range index is silently ignored: with Count 3, Remove(3) and Remove(-1) both
        /// do nothing.
        /// </summary>
        public void Remove(int index)
        {
            if (index > Count - 1 || index < 0)
            {
            }
            else
            {
                List.RemoveAt(index);
            }
        }
        /// <summary>
        /// Linear scan with ordinal string equality; with duplicate names the first match wins, and
        /// null comes back when none matches.
        /// </summary>
        public FilterColumn Find(string column_name)
        {
            FilterColumn fc = null;

            foreach (FilterColumn f in List)
            {
                if (f.ColumnName == column_name)
                {
                    fc = f;
                    break;
                }
            }

            return fc;
        }
        public FilterColumn this[int index]
        {
            get
            {
                return (FilterColumn)List[index];
            }
            set
            {
                List[index] = value;
            }
        }
        /// <summary>
        /// Read-only name lookup that returns null for an unknown name instead of throwing.
        /// </summary>
        public FilterColumn this[string column_name]
        {
            get
            {
                return Find(column_name);
            }
        }
	}
}
