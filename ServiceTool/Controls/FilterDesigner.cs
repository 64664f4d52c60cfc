/*
 * Holds filter items in a list and also places each one, in order, in a flow layout panel. Add is
 * the only path that updates both together.
 */
using System.Collections.Generic;
using System.Windows.Forms;


namespace ServiceTool.Controls
{
    /// <summary>
    /// Defines a container for a filter presentation (Builder).
    /// </summary>
    public partial class FilterDesigner : UserControl
    {
        private IList<FilterItem> filter_items;

        /// <summary>
        /// The list of FilterItems residing in the designer container.
        /// </summary>
        public IList<FilterItem> Items
        {
            // Returns the live list itself. An item added through it directly is counted here but
            // never shown in basePanel.
            get { return filter_items; }
        }

        /// <summary>
        /// Create a new instance of FilterDesigner.
        /// </summary>
        public FilterDesigner()
        {
            InitializeComponent();
            // Created after InitializeComponent and starts empty, so basePanel has no filter items
            // until Add is called.
            filter_items = new List<FilterItem>();
        }

        /// <summary>
        /// Adds a new filter item to the designer container.
        /// </summary>
        /// <param name="item">The new FilterItem to add.</param>
        public void Add(FilterItem item)
        {
            // The list order matches the order in which items flow in basePanel, because both are
            // appended in the same call.
            this.filter_items.Add(item);
            this.basePanel.Controls.Add(item);
        }
    }
}
