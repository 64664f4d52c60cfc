/*
 * A typed CollectionBase list of FilterMenuItem with an ItemAdded event after each Add, a Remove
 * that ignores bad indexes, and a casting index accessor.
 */
using System.Collections;

namespace ServiceTool.Controls
{
	/// <summary>
	/// Summary description for FilterMenuItemCollection.
	/// </summary>
	public class FilterMenuItemCollection : CollectionBase
	{
        public event System.EventHandler ItemAdded;

        /// <summary>
        /// ItemAdded fires only from here; the indexer setter and the inherited Clear raise no
        /// event.
        /// </summary>
        public int Add(FilterMenuItem item)
        {
            int i = List.Add(item);
            if (ItemAdded != null)
            {
                ItemAdded(this, new System.EventArgs());
            }
			return i;
		}
        /// <summary>
        /// For example, with 2 items Remove(2) does nothing.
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
        public FilterMenuItem this[int index]
        {
            get
            {
                return (FilterMenuItem)List[index];
            }
            set
            {
                List[index] = value;
            }
        }
	}
}
