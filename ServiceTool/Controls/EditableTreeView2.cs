/*
 * A one-column table that stacks the top-level tree nodes one per row, in the same order as its
 * Nodes collection. Adding to Nodes inserts a row at the node's index and pushes later rows down,
 * and EditableTreeNode2.Remove calls UpdateRows to close the gap. The nodes set SelectedNode when
 * one of their controls gets focus.
 */
using System;
using System.Linq;
using System.Windows.Forms;

using DevExpress.XtraLayout;
using DevExpress.Utils;
using DevExpress.XtraEditors;

namespace ServiceTool.Controls
{
    public class EditableTreeView2 : TableLayoutPanel
    {
        EditableTreeNode2 selected_node;

        EditableNodeItemCollection nodes = new EditableNodeItemCollection();
        public EditableNodeItemCollection Nodes
        {
            get
            {
                return nodes;
            }
        }

        public EditableTreeNode2 SelectedNode
        {
            get
            {
                return selected_node;
            }

            set
            {
                selected_node = value;
            }
        }

        public EditableTreeView2()
        {
            this.DoubleBuffered = true;
            ColumnCount += 1;

            this.AutoScroll = false;
            this.AutoSize = true;
            this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.Click += new EventHandler(EditableTreeView2Click);
            selected_node = null;
            nodes.ItemAdded += new EventHandler(NodesItemAdded);
        }

        void EditableTreeView2Click(object sender, EventArgs e)
        {
            this.Focus();
        }

        private void NodesItemAdded(object sender, EventArgs e)
        {
            EditableTreeNode2 node = (EditableTreeNode2)sender;

            this.SuspendLayout();
            // For now, handling the dock style here isn't generic, but since this is it's own control that has to have the same type of children, this isn't a problem
            node.Dock = DockStyle.Top;
            // TreeView must be set before node.Index is read, because a top-level node finds its
            // index in this view's Nodes. The node is already in that list when ItemAdded fires.
            node.TreeView = this;

            RowCount++;

            // The new node is not in Controls yet, so only existing rows move. Example: with rows
            // 0-2 filled and a node inserted at 1, rows 1 and 2 become 2 and 3, and the node takes
            // row 1.
            foreach (Control c in Controls)
            {
                if (this.GetRow(c) >= node.Index)
                {
                    this.SetRow(c, GetRow(c) + 1);
                }
            }

            Controls.Add(node, 0, node.Index);
            this.ResumeLayout();
        }

        /// <summary>
        /// Moves every control below the given control's row up by one. The caller handles that row
        /// itself and RowCount.
        /// </summary>
        public void UpdateRows(Control control)
        {
            int index = GetRow(control);

            foreach (Control c in Controls)
            {
                if (GetRow(c) > index)
                {
                    SetRow(c, GetRow(c) - 1);
                }
            }
        }
    }
}
