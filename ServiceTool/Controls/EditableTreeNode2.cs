/*
 * A panel that shows one editable tree row, a strip of editor controls, above an indented panel
 * holding its child nodes, and moves keyboard focus through the tree. Controls added through
 * NodeControls are docked into the row and hooked for GotFocus and KeyDown. Nodes added through
 * Nodes are parented into the child panel and given this node's tree view and parent. Arrow keys
 * move focus across the row's controls and through rows in depth-first order, wrapping between the
 * last and first top-level rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace ServiceTool.Controls
{
    public class EditableTreeNode2 : Panel
    {
        /// <summary>
        /// Deleting and Inserting are raised from NodeKeyDown on the Delete and Insert keys, with
        /// this node as sender. The node does not act on them itself.
        /// </summary>
        public event EventHandler Deleting;
        public event EventHandler Inserting;

        // Properties
        EditableNodeItemCollection nodes = new EditableNodeItemCollection();
        public EditableNodeItemCollection Nodes
        {
            get
            {
                return nodes;
            }
        }

        TreeNodeControlsCollection node_controls = new TreeNodeControlsCollection();
        public TreeNodeControlsCollection NodeControls
        {
            get
            {
                return node_controls;
            }
        }

        /// <summary>
        /// Top-level nodes look themselves up in this view's Nodes. Setting it goes through
        /// SetTreeView, so every descendant gets the same view.
        /// </summary>
        EditableTreeView2 treeview = null;
        public EditableTreeView2 TreeView
        {
            get
            {
                return treeview;
            }

            set
            {
                SetTreeView(value);
            }
        }

        /// <summary>
        /// Null for a top-level node. GetIndex, GetNextNode and the focus methods branch on this to
        /// choose between the tree view's list and the parent's list.
        /// </summary>
        EditableTreeNode2 parent_node = null;
        public EditableTreeNode2 ParentNode
        {
            get
            {
                return parent_node;
            }

            set
            {
                parent_node = value;
            }
        }

        public EditableTreeNode2 NextNode
        {
            get
            {
                return GetNextNode();
            }
        }

        public EditableTreeNode2 PreviousNode
        {
            get
            {
                return GetPreviousNode();
            }
        }

        public int Index
        {
            get
            {
                return GetIndex();
            }
        }

        Panel node_container = new Panel();
        Panel child_container = new Panel();
        Control focused_control = null;
        CheckBox expand_collapse = new CheckBox();
        /// <summary>
        /// Position in node_controls of the control that last had focus, or -1 until one has.
        /// </summary>
        int focused_index = -1;

        /// <summary>
        /// Recursive: assigning each child's TreeView calls this again on that child, so the whole
        /// subtree ends up on the same view.
        /// </summary>
        private void SetTreeView(EditableTreeView2 treeview)
        {
            this.treeview = treeview;
            foreach (EditableTreeNode2 node in nodes)
            {
                node.TreeView = treeview;
            }
        }

        public EditableTreeNode2()
        {
            // Set appropriate properties on the panels
            AutoSize = true;
            this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            // Each level is indented 30 pixels from its parent: 20 from child_container's left
            // padding plus 10 from the child node's own padding.
            Padding = new Padding(10, 0, 0, 0);

            node_container.Height = 25;
            node_container.Click += new EventHandler(NodeContainerClick);

            child_container.AutoSize = true;
            child_container.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            child_container.Padding = new Padding(20, 0, 0, 0);
            child_container.Click += new EventHandler(ChildContainerClick);

            node_container.Dock = DockStyle.Top;
            child_container.Dock = DockStyle.Top;
            // With both panels docked Top, WinForms docks the later-added control first, so adding
            // node_container last puts the row above the children.
            Controls.Add(child_container);
            Controls.Add(node_container);

            // These handlers do the wiring for anything added to Nodes or NodeControls, and Remove
            // detaches them.
            nodes.ItemAdded += new EventHandler(NodesItemAdded);
            node_controls.ItemAdded += new EventHandler(NodeControlsItemAdded);

        }

        void ChildContainerClick(object sender, EventArgs e)
        {
            child_container.Focus();
        }

        void NodeContainerClick(object sender, EventArgs e)
        {
            node_container.Focus();
        }

        /// <summary>
        /// Order matters here. Focus moves away while this node is still in its collection, because
        /// FocusPreviousNode and GetIndex look it up there. The Remove call also reads GetIndex
        /// before the node leaves the list.
        /// </summary>
        public void Remove()
        {
            Controls.Remove(child_container);
            Controls.Remove(node_container);

            nodes.ItemAdded -= NodesItemAdded;
            node_controls.ItemAdded -= NodeControlsItemAdded;

            // A top-level node also gives up its table row: UpdateRows shifts every later row up
            // by one before RowCount shrinks.
            if (parent_node == null)
            {
                treeview.UpdateRows(this);
                treeview.RowCount--;
                FocusPreviousNode(false);
                treeview.Nodes.Remove(GetIndex());
            }
            else
            {
                // A first child with siblings has no previous sibling, so focus goes to the next
                // one. Otherwise it goes to the row above in tree order, which for an only child
                // is the parent.
                if (GetIndex() == 0 && parent_node.Nodes.Count > 1)
                {
                    parent_node.Nodes[1].FocusFirst();
                }
                else
                {
                    FocusPreviousNode(false);
                }
                
                parent_node.Nodes.Remove(GetIndex());
            }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
        }

        /// <summary>
        /// WinForms docks the last-added Left control leftmost, so the first control on screen has
        /// the highest index. Example: with [A, B, C], C shows leftmost and is tried first, then B,
        /// then A. Unlike the other focus methods, this one tests CanSelect rather than Tag. If
        /// nothing can be selected, focus stays where it was.
        /// </summary>
        public void FocusFirst()
        {
            bool found = false;
            int i = node_controls.Count - 1;

            if (node_controls.Count > 0)
            {
                while (!found)
                {
                    if (node_controls[i].CanSelect)
                    {
                        node_controls[i].Focus();
                        focused_index = i;
                        found = true;
                    }
                    else
                    {
                        i--;
                        if (i < 0)
                        {
                            found = true;
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Moves one step right, which is one index down. Only controls whose Tag converts to true
        /// are stops, and a null Tag counts as false. Focus moves to the next row after passing
        /// index 0, or at once while focused_index is still -1. With no controls in this row,
        /// nothing happens.
        /// </summary>
        public void FocusNext()
        {
            bool found = false;
            int i = focused_index - 1;

            if (node_controls.Count > 0)
            {
                while (!found)
                {
                    if (i < 0)
                    {
                        FocusNextNode();
                        found = true;
                    }
                    else
                    {
                        if (Convert.ToBoolean(node_controls[i].Tag))
                        {
                            node_controls[i].Focus();
                            focused_index = i;
                            found = true;
                        }
                        else
                        {
                            i--;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Takes the same steps as FocusNext: the next Tag stop to the right, else the next row.
        /// </summary>
        public void FocusFirstNext()
        {
            bool found = false;
            int i = focused_index - 1;

            if (node_controls.Count > 0)
            {
                while (!found)
                {
                    if (i < 0)
                    {
                        FocusNextNode();
                        found = true;
                    }
                    else
                    {
                        if (Convert.ToBoolean(node_controls[i].Tag))
                        {
                            node_controls[i].Focus();
                            focused_index = i;
                            found = true;
                        }
                        else
                        {
                            i--;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Focuses the rightmost stop by scanning up from index 0 for a Tag that converts to true.
        /// If there is none, focus is unchanged.
        /// </summary>
        public void FocusLast()
        {
            bool found = false;
            int i = 0;

            if (node_controls.Count > 0)
            {
                while (!found)
                {
                    if (Convert.ToBoolean(node_controls[i].Tag))
                    {
                        node_controls[i].Focus();
                        focused_index = i;
                        found = true;
                    }
                    else
                    {
                        i++;
                        if (i >= node_controls.Count)
                        {
                            found = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Moves one step left, which is one index up. Past the last index it goes to the previous
        /// row and lands on that row's rightmost stop, so Left keeps walking backwards through the
        /// tree.
        /// </summary>
        public void FocusPrevious()
        {
            bool found = false;
            int i = focused_index + 1;
            
            if (node_controls.Count > 0)
            {
                while (!found)
                {
                    if (i >= node_controls.Count)
                    {
                        FocusPreviousNode(true);
                        found = true;
                    }
                    else
                    {
                        if (Convert.ToBoolean(node_controls[i].Tag))
                        {
                            node_controls[i].Focus();
                            focused_index = i;
                            found = true;
                        }
                        else
                        {
                            i++;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Depth-first order: the first child if there is one, else the next sibling, else the next
        /// sibling of the nearest ancestor that has one.
        /// </summary>
        private void FocusNextNode()
        {
            if (nodes.Count > 0)
            {
                nodes[0].FocusFirst();
            }
            else
            {
                // For a top-level node GetNextNode wraps to the first row, so Down on the last
                // top-level row goes back to the top.
                if (parent_node == null)
                {
                    EditableTreeNode2 n = GetNextNode();
                    n.FocusFirst();
                }
                else
                {
                    int index = GetIndex();
                    if (index < parent_node.nodes.Count - 1)
                    {
                        parent_node.nodes[index + 1].FocusFirst();
                    }
                    else
                    {
                        // Climbs until an ancestor has a next sibling; at the root the last row
                        // wraps to the first.
                        EditableTreeNode2 p = parent_node;
                        EditableTreeNode2 n = p.GetNextNode();
                        while (n == null)
                        {
                            p = p.parent_node;
                            n = p.GetNextNode();
                        }
                        n.FocusFirst();
                    }
                }
            }
        }

        /// <summary>
        /// Goes to the row shown directly above. That is the deepest last descendant of the
        /// previous sibling, the sibling itself if it has no children, or the parent for a first
        /// child. start_at_end chooses FocusLast, used when walking Left, over FocusFirst.
        /// </summary>
        private void FocusPreviousNode(bool start_at_end)
        {
            int index = GetIndex();

            if (index > 0)
            {
                if (parent_node == null)
                {
                    EditableTreeNode2 lastnode = treeview.Nodes[index - 1].GetLastChild();
                    if (lastnode == null)
                    {
                        lastnode = treeview.Nodes[index - 1];
                    }

                    if (start_at_end)
                    {
                        lastnode.FocusLast();
                    }

                    else
                    {
                        lastnode.FocusFirst();    
                    }
                }
                else
                {
                    EditableTreeNode2 lastnode = ParentNode.Nodes[index - 1].GetLastChild();
                    if (lastnode == null)
                    {
                        lastnode = ParentNode.Nodes[index - 1];
                    }

                    if (start_at_end)
                    {
                        lastnode.FocusLast();
                    }

                    else
                    {
                        lastnode.FocusFirst();
                    }
                }
            }
            else
            {
                if (parent_node == null)
                {
                    // Only the first top-level row gets here, so GetPreviousNode wraps to the end
                    // of the tree. It already calls FocusLast on that row, and the call below then
                    // sets the final position.
                    EditableTreeNode2 n = GetPreviousNode();

                    if (start_at_end)
                    {
                        n.FocusLast();
                    }

                    else
                    {
                        n.FocusFirst();
                    }
                }
                else
                {
                    if (start_at_end)
                    {
                        parent_node.FocusLast();
                    }

                    else
                    {
                        parent_node.FocusFirst();
                    }
                }
            }
        }

        /// <summary>
        /// Returns the next sibling in the same list, or null after the last child. At top level it
        /// wraps to Nodes[0] instead of returning null, which is what ends the climb in
        /// FocusNextNode.
        /// </summary>
        private EditableTreeNode2 GetNextNode()
        {
            EditableTreeNode2 n = null;
            if (parent_node == null)
            {
                n = treeview.Nodes.FindNext(this);
                if (n == null)
                {
                    n = treeview.Nodes[0];
                }
            }
            else
            {
                n = ParentNode.Nodes.FindNext(this);
            }
            return n;
        }

        /// <summary>
        /// Returns the previous sibling, or null for a first child. For the first top-level row it
        /// wraps to the deepest last row in the tree and focuses that row here as a side effect.
        /// </summary>
        private EditableTreeNode2 GetPreviousNode()
        {
            EditableTreeNode2 n = null;
            if (parent_node == null)
            {
                n = treeview.Nodes.FindPrevious(this);

                if (n == null)
                {
                    n = treeview.Nodes[treeview.Nodes.Count - 1].GetLastChild();

                    if (n == null)
                    {
                        n = treeview.Nodes[treeview.Nodes.Count - 1];
                    }

                    n.FocusLast();
                }
            }
            else
            {
                n = ParentNode.Nodes.FindPrevious(this);
            }
            return n;
        }

        /// <summary>
        /// Finds the deepest last descendant by following the last child down recursively. Returns
        /// null when this node has no children, so callers fall back to the node itself.
        /// </summary>
        public EditableTreeNode2 GetLastChild()
        {
            EditableTreeNode2 lastnode = null;
            if (nodes.Count > 0)
            {
                lastnode = nodes[nodes.Count - 1].GetLastChild();
                if (lastnode == null)
                {
                    lastnode = nodes[nodes.Count - 1];
                }
            }
            
            return lastnode;
        }

        // EventHandlers
        private void NodesItemAdded(object sender, EventArgs e)
        {
            // For now, handling the dock style here isn't generic, but since this is it's own control that has to have the same type of children, this isn't a problem
            EditableTreeNode2 node = (EditableTreeNode2)sender;
            // Parenting into child_container and setting ParentNode make the new child's GetIndex
            // search this node's Nodes. Passing on TreeView keeps the whole subtree on one view.
            node.Dock = DockStyle.Top;
            node.Parent = child_container;
            node.TreeView = treeview;
            node.ParentNode = this;
            // The control at index 0 is docked last, so the new child shows below the children
            // already present.
            child_container.Controls.SetChildIndex(node, 0);

            this.Refresh();

        }

        private void NodeControlsItemAdded(object sender, EventArgs e)
        {
            // TreeNodeControlsCollection passes the collection as sender, not the control, so the
            // new control is taken as the last entry, which Add has just appended.
            node_controls[node_controls.Count - 1].Dock = DockStyle.Left;
            node_controls[node_controls.Count - 1].GotFocus += new EventHandler(TreeNodeGotFocus);
            node_controls[node_controls.Count - 1].KeyDown += new KeyEventHandler(NodeKeyDown);
            node_container.Controls.Add(node_controls[node_controls.Count - 1]);

        }

        /// <summary>
        /// Right and Left move within the row, and Up and Down move between rows.
        /// FocusPreviousNode(false) lands on the first control of the row above.
        /// </summary>
        private void NodeKeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Right:
                    this.FocusNext();
                    break;
                case Keys.Left:
                    this.FocusPrevious();
                    break;
                case Keys.Up:
                    this.FocusPreviousNode(false);
                    break;
                case Keys.Down:
                    this.FocusNextNode();
                    break;
                case Keys.Delete:
                    if (Deleting != null)
                    {
                        this.Deleting(this, new EventArgs());
                    }
                    break;
                case Keys.Insert:
                    if (Inserting != null)
                    {
                        this.Inserting(this, new EventArgs());
                    }
                    break;
            }
        }

        /// <summary>
        /// Keeps focused_index in step when focus arrives by mouse or Tab, so the next arrow key
        /// continues from the focused control. It also marks this node as selected in the view.
        /// </summary>
        void TreeNodeGotFocus(object sender, EventArgs e)
        {
            focused_control = (Control)sender;
            focused_index = node_controls.GetIndex(focused_control);
            TreeView.SelectedNode = this;
        }

        /// <summary>
        /// Position among its siblings, or among the top-level nodes when ParentNode is null; -1 if
        /// the node is not in that list.
        /// </summary>
        int GetIndex()
        {
            int index = -1;
            if (parent_node == null)
            {
                index = treeview.Nodes.GetIndex(this);
            }
            else
            {
                index = parent_node.Nodes.GetIndex(this);
            }
            return index;
        }

        /// <summary>
        /// Showing or hiding child_container shows or hides all descendants, and the node's
        /// AutoSize lets it grow and shrink with it.
        /// </summary>
        public void Expand()
        {
            child_container.Visible = true;
            this.Refresh();
        }

        public void Collapse()
        {
            child_container.Visible = false;
            this.Refresh();
        }
    }
}
