/*
 * An untyped list of controls for one tree row that raises ItemAdded after Add, passing the
 * collection itself as sender. The owning node reacts by docking and hooking the last entry.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

namespace ServiceTool.Controls
{
    public class TreeNodeControlsCollection : CollectionBase
    {
        public event EventHandler ItemAdded;

        public int Add(Control item)
        {
            int x = this.List.Add(item);

            if (this.ItemAdded != null)
            {
                this.ItemAdded(this, new EventArgs());
            }

            return x;
        }

        /// <summary>
        /// Out-of-range indexes are ignored, and neither Remove nor the indexer setter raises an
        /// event.
        /// </summary>
        public void Remove(int index)
        {
            if (index > Count - 1 || index < 0)
            {
                // Nothing to remove
            }

            else
            {
                List.RemoveAt(index);
            }
        }

        public Control this[int index]
        {
            get
            {
                return ((Control)(List[index]));
            }

            set
            {
                List[index] = value;
            }
        }

        /// <summary>
        /// Returns -1 when the control is not in the list.
        /// </summary>
        public int GetIndex(Control control)
        {
            int index = List.IndexOf(control);
            return index;
        }
    }
}
