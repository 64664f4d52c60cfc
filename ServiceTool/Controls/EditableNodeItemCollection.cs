/*
 * An untyped list of tree nodes that raises ItemAdded after Add or Insert has put a node in the
 * list, with the node itself as sender. Owners hook that event to dock and parent the node.
 * Lookups go by reference, and FindNext and FindPrevious give the neighbour within this one list,
 * or null at either end.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace ServiceTool.Controls
{
    public class EditableNodeItemCollection : CollectionBase
    {
        public event EventHandler ItemAdded;

        public int Add(EditableTreeNode2 item)
        {
            int x = this.List.Add(item);

            if (this.ItemAdded != null)
            {
                this.ItemAdded(item, new EventArgs());
            }

            return x;
        }

        /// <summary>
        /// An index outside 0..Count-1 is ignored, and removal raises no event.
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

        public EditableTreeNode2 this[int index]
        {
            get
            {
                return ((EditableTreeNode2)(List[index]));
            }

            // Replacing an entry here does not raise ItemAdded, so the owner does not wire up the
            // new node.
            set
            {
                List[index] = value;
            }
        }

        public void Insert(int index, EditableTreeNode2 node)
        {
            List.Insert(index, node);

            if (this.ItemAdded != null)
            {
                this.ItemAdded(node, new EventArgs());
            }
        }

        public int GetIndex(EditableTreeNode2 node)
        {
            int index = List.IndexOf(node);
            return index;
        }

        /// <summary>
        /// Returns the same instance if it is in the list, else null, because the loop compares
        /// references.
        /// </summary>
        public EditableTreeNode2 Find(EditableTreeNode2 node)
        {
            foreach (EditableTreeNode2 n in this.List)
            {
                if (n == node)
                {
                    return n;
                }
            }

            return null;
        }

        /// <summary>
        /// Example: in [A, B, C], FindNext(B) gives C and FindNext(C) gives null. A node not in the
        /// list also gives null.
        /// </summary>
        public EditableTreeNode2 FindNext(EditableTreeNode2 node)
        {
            EditableTreeNode2 n = this.Find(node);
            if (n != null)
            {
                int index = this.List.IndexOf(n);
                if (index < this.List.Count - 1)
                {
                    n = (EditableTreeNode2)this.List[index + 1];
                }
                else
                {
                    n = null;
                }
            }
            return n;
        }

        /// <summary>
        /// Mirrors FindNext: in [A, B, C], FindPrevious(A) is null and FindPrevious(C) is B.
        /// </summary>
        public EditableTreeNode2 FindPrevious(EditableTreeNode2 node)
        {
            EditableTreeNode2 n = null;
            n = this.Find(node);
            if (n != null)
            {
                int index = this.List.IndexOf(n);
                if (index > 0)
                {
                    n = (EditableTreeNode2)this.List[index - 1];
                }
                else
                {
                    n = null;
                }
            }
            return n;
        }
    }

}
