/*
 * The popup panel behind a FilterEdit, showing MenuItems as a vertical list. Each visibility
 * change rebuilds the container's children, turning empty-text entries into separators and sizing
 * the popup from the row count and the widest text. Arrow keys and mouse hover move the selection,
 * skipping separators and hidden entries. An item's click or Return is raised again as this menu's
 * SelectionChanged, and the owner then reads SelectedItem.
 */
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.Utils;

namespace ServiceTool.Controls
{
	/// <summary>
	/// Summary description for FilterPopupMenu.
	/// </summary>
	public class FilterPopupMenu : PopupContainerControl
    {
        public event System.EventHandler SelectionChanged;

        /// <summary>
        /// Fills the popup and holds the rows; its KeyDown event carries arrow keys when it has
        /// focus.
        /// </summary>
        private FilterMenuContainer container = new FilterMenuContainer();
        private FilterMenuItemCollection menu_items = new FilterMenuItemCollection();

        public FilterMenuItemCollection MenuItems
        {
            get { return menu_items; }
        }

        /// <summary>
        /// Set together with selected_index by hover and arrow keys. Reset clears both to null and
        /// -1.
        /// </summary>
        private FilterMenuItem selected_item;

        public FilterMenuItem SelectedItem
        {
            get { return selected_item; }
        }

        private int selected_index = -1;

		public FilterPopupMenu ()
		{
            Size = new Size(0, 0);
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowOnly;
            // VisibleChanged fires on hide as well as show, so the rows are rebuilt both times.
            VisibleChanged += new System.EventHandler(this.FilterPopupMenuVisibleChanged);

            container.Dock = DockStyle.Fill;
            container.BorderStyle = BorderStyles.NoBorder;
            container.KeyDown += new System.Windows.Forms.KeyEventHandler(MenuKeyDown);
            container.Paint += new System.Windows.Forms.PaintEventHandler(this.container_Paint);
            Controls.Add(container);
            menu_items.ItemAdded += new System.EventHandler(MenuItemsItemAdded);
        }

		protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
		{
            System.Console.WriteLine("Paint");
			base.OnPaint (e);
		}

        /// <summary>
        /// Sets this popup's width to the widest visible item text, measured in the popup's appearance
        /// font, plus 18 for items with an image.
        /// </summary>
        private void container_Paint(object sender, PaintEventArgs e)
        {
            int width = 0;

            System.Console.WriteLine("Paint");

            SizeF sz;

            foreach (FilterMenuItem c in menu_items)
            {
                // An empty Text marks a separator. If every entry is skipped, the width becomes 0.
                if (c.Text == "" || !c.Visible)
                {
                    continue;
                }
                sz = e.Graphics.MeasureString(c.Text,
                    Appearance.Font);
                width = System.Math.Max(width, System.Convert.ToInt32(sz.Width) + (c.Image != null ? 18 : 0));
            }
            // Assigning only on change avoids a resize when the width is already right.
            if (this.Width != width)
            {
                this.Width = width;
            }
        }
        private void FilterPopupMenuPaint(object sender, PaintEventArgs e)
        {
            int width = 0;

            System.Console.WriteLine("Paint");

            SizeF sz;

            foreach (Control c in menu_items)
            {
                sz = e.Graphics.MeasureString(c.Text,
                     PopupContainerProperties.Appearance.Font);
                width = System.Math.Max(width, System.Convert.ToInt32(sz.Width));
            }
            this.Width = width;
        }
        private void FilterPopupMenuVisibleChanged(object sender, System.EventArgs e)
        {
            CreateMenuItems();
        }

        protected override void OnGotFocus(System.EventArgs e)
        {
            // Each time the menu gains focus it starts with nothing selected, and focus goes to
            // the container so arrow keys reach MenuKeyDown.
            Reset();
            container.Focus();

            base.OnGotFocus(e);
        }
        private void MenuKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Down ||
                e.KeyCode == Keys.Up)
            {
                SelectNextItem(e.KeyCode);
            }
        }
        /// <summary>
        /// Once a row has focus after SelectNextItem or hover, arrow keys arrive at the row instead
        /// of the container and are handled here.
        /// </summary>
        private void MenuItemKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Down ||
                e.KeyCode == Keys.Up)
            {
                SelectNextItem(e.KeyCode);
            }
        }
        private void MenuItemEnter(object sender, System.EventArgs e)
        {
            FilterMenuItem mi = (FilterMenuItem)sender;
            selected_index = mi.Index;
            selected_item = menu_items[selected_index];
        }
        /// <summary>
        /// Records the hovered row's position so the next arrow key moves on from it. Index must
        /// already have been set by CreateMenuItems.
        /// </summary>
        private void MenuItemMouseEnter(object sender, System.EventArgs e)
        {
            FilterMenuItem mi = (FilterMenuItem)sender;
            selected_index = mi.Index;
            selected_item = menu_items[selected_index];
        }
        public void Reset()
        {
            selected_item = null;
            selected_index = -1;
        }

        /// <summary>
        /// Wraps around: Down past the last entry goes to 0, Up from 0 (or from -1) goes to the
        /// last. With 4 entries, Up from -1 gives 3. Separators and hidden entries are skipped.
        /// Throws if there are no entries.
        /// </summary>
        public void SelectNextItem(Keys key_code)
        {
            // tries caps the search at Count steps. If every entry is a separator or hidden, the
            // loop stops on the last index visited. Example with entries "A", "", "B": Down from 0
            // tries 1, finds a separator and continues, then stops at 2.
            int tries = 0;
            do
            {
            if (key_code == Keys.Down)
            {
                selected_index++;
                if (selected_index >= menu_items.Count)
                {
                    selected_index = 0;
                }
            }
            else
            {
                selected_index--;
                if (selected_index < 0)
                {
                    selected_index = menu_items.Count - 1;
                }
            }
            tries++;
            } while ((menu_items[selected_index].Text == "" || !menu_items[selected_index].Visible)
                && tries < menu_items.Count);
            selected_item = menu_items[selected_index];
            // Focusing the row highlights it and routes its further key presses to
            // MenuItemKeyDown.
            selected_item.Select();
        }
        private void MenuItemsItemAdded(object sender, System.EventArgs e)
        {
        }
        /// <summary>
        /// Raises the item's event again with this menu as sender. SelectedItem is not updated
        /// here: it holds whatever hover or arrow keys last chose, and for a mouse click that is
        /// the row under the pointer because MouseEnter came first.
        /// </summary>
        private void MenuItemSelectionChanged(object sender, System.EventArgs e)
        {
            if (SelectionChanged != null)
            {
                SelectionChanged(this, new System.EventArgs());
            }
        }

        /// <summary>
        /// Rebuilds the container's rows from MenuItems and resizes the popup to fit them.
        /// </summary>
        public void CreateMenuItems()
        {
            int separators = 0;
            int menu_items_count = 0;
            Graphics g = CreateGraphics();

            // calculate width
            int width = 0;

            // Separator panels from the previous build are disposed, walking backwards so the
            // indexes stay valid. FilterMenuItem rows belong to MenuItems and are kept for
            // re-adding.
            for (int j = container.Controls.Count - 1; j >= 0; j--)
            {
                if (!(container.Controls[j] is FilterMenuItem))
                {
                    container.Controls[j].Dispose();
                }
            }
            // Removes the kept rows without disposing them.
            container.Controls.Clear();
            // With top docking, the control added last ends up on top. Adding in reverse therefore
            // shows entry 0 first, in the same order as MenuItems.
            for (int i = menu_items.Count - 1; i >= 0 ; i--)
            {
                // An entry with empty text becomes a new 7-pixel white panel with a 1-pixel silver
                // line at y 3. It is never shown as a row itself, and it counts toward the height
                // as a separator.
                if (menu_items[i].Text == "")
                {
                    separators++;
                    PanelControl pc = new PanelControl();
                    pc.LookAndFeel.UseDefaultLookAndFeel = false;
                    pc.LookAndFeel.UseWindowsXPTheme = true;
                    pc.BorderStyle = BorderStyles.NoBorder;
                    pc.Appearance.BackColor = Color.White;
                    pc.Height = 7;
                    pc.Dock = DockStyle.Top;

                    PanelControl pc2 = new PanelControl();
                    pc2.LookAndFeel.UseDefaultLookAndFeel = false;
                    pc2.LookAndFeel.UseWindowsXPTheme = true;
                    pc2.BorderStyle = BorderStyles.Simple;
                    pc2.Appearance.BorderColor = Color.Silver;
                    pc2.Appearance.Options.UseBorderColor = true;
                    Padding p = pc2.Margin;
                    p.Top = 10;
                    pc2.Margin = p;
                    pc2.Height = 1;
                    pc2.Dock = DockStyle.None;
                    Point point = pc2.Location;
                    point.Y = 3;
                    pc2.Location = point;
                    pc.Controls.Add(pc2);

                    container.Controls.Add(pc);
                }
                else
                if (menu_items[i].Visible)
                {
                    menu_items_count++;

                    // Removing each handler before adding it keeps exactly one subscription
                    // however many times the menu is rebuilt.
                    menu_items[i].SelectionChanged -= new System.EventHandler(MenuItemSelectionChanged);
                    menu_items[i].SelectionChanged += new System.EventHandler(MenuItemSelectionChanged);
                    menu_items[i].KeyDown -= new KeyEventHandler(MenuItemKeyDown);
                    menu_items[i].KeyDown += new KeyEventHandler(MenuItemKeyDown);
                    menu_items[i].MouseEnter -= new System.EventHandler(MenuItemMouseEnter);
                    menu_items[i].MouseEnter += new System.EventHandler(MenuItemMouseEnter);
                    // Index is the position in MenuItems, counting separators and hidden entries,
                    // so menu_items[Index] maps back to this row.
                    menu_items[i].Index = i;
                    container.Controls.Add(menu_items[i]);
                    // if there is an image add 18
                    int w = 0;
                    if (menu_items[i].Image != null)
                    {
                        w = 18;
                    }
                    SizeF sz = g.MeasureString(menu_items[i].Text,
                    Appearance.Font);
                    width = System.Math.Max(width, System.Convert.ToInt32(sz.Width) + w);
                }
            }
            g.Dispose();
            // Each visible row adds 18 and each separator adds 7: 4 rows and 1 separator give 79.
            // Hidden entries add nothing.
            Height = 18 * menu_items_count + 7 * separators;
            Width = width;
        }

        /// <summary>
        /// Empties the entries and the selection, but the rows already in the container stay until
        /// the next CreateMenuItems.
        /// </summary>
        public void Clear()
        {
            menu_items.Clear();
            Reset();
        }
    }
}
