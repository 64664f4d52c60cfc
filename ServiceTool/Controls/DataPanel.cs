/*
 * Builds stacked, optionally collapsible sections for a WinForms form, each pairing a one-row
 * header grid with a data grid and a footer, and a scrolling panel that holds them. DataPanel
 * keeps the collapsable flag, image list and image indexes, and passes them to each block it
 * creates in Add. Each block's expanded flag decides whether its grid container is shown and which
 * image its collapse button displays. Callers walk the blocks with First and then Next, which
 * share one cursor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;

namespace ServiceTool.Controls
{
	/// <summary>
	/// One section made of a header, a grid area and a footer inside a top-docked, auto-sizing
	/// container panel.
	/// </summary>
	public class DataPanelBlock
	{
		private Panel container;
		private Panel header;
		private DataGridView header_grid;
		private Panel grid_container;
		private DataGridView data_grid;
		private Panel footer;

		private Control parent;

		private bool collapsable;
		private Button collapse_button;
		private bool expanded;
		/// <summary>
		/// Index into the image list, shown on the button while the block is collapsed.
		/// </summary>
		private int expand_index;
		/// <summary>
		/// Index into the image list, shown on the button while the block is expanded.
		/// </summary>
		private int collapse_index;
		private ImageList images;

		public Panel Container
		{
			get
			{
				return container;
			}
		}

		public Panel Header
		{
			get
			{
				return header;
			}
		}

		public Panel GridContainer
		{
			get
			{
				return grid_container;
			}
		}

		public Panel Footer
		{
			get
			{
				return footer;
			}
		}

		public DataGridView Grid
		{
			get
			{
				return data_grid;
			}
		}

		public bool Collapsable
		{
			get
			{
				return collapsable;
			}
			// Only the flag is stored; whether a button exists and the starting visibility are
			// fixed by the constructor.
			set
			{
				collapsable = value;
			}
		}

		public int ExpandIndex
		{
			set
			{
				// Setting an index also reapplies the current expanded state, so the button image
				// updates at once.
				ChangeImageIndex(ref expand_index, value);
			}
		}

		public int CollapseIndex
		{
			set
			{
				ChangeImageIndex(ref collapse_index, value);
			}
		}

		public ImageList Images
		{
			set
			{
				images = value;
				// Blocks built without a collapse button keep the list without using it.
				if (collapse_button != null)
				{
					collapse_button.ImageList = images;
				}
			}
		}

		public Control Parent
		{
			get
			{
				return parent;
			}
			// Expects a non-null control, because the data grid takes its background colour from
			// it to blend in.
			set
			{
				parent = value;
				container.Parent = parent;
				data_grid.BackgroundColor = value.BackColor;
			}
		}

		public int HeaderColumnCount
		{
			get
			{
				return header_grid.ColumnCount;
			}
			set
			{
				header_grid.ColumnCount = value;
			}
		}

		/// <summary>
		/// Fills the header row only when there are no more strings than header columns; longer
		/// arrays are ignored.
		/// </summary>
		public string[] HeaderText
		{
			set
			{
				SetHeaderText(value);
			}
		}

		public DataGridViewColumnCollection HeaderColumns
		{
			get
			{
				return header_grid.Columns;
			}
		}

		/// <summary>
		/// A null parent leaves the block unattached until Parent is set, which is how
		/// DataPanel.Add builds blocks.
		/// </summary>
		public DataPanelBlock(Control parent, bool collapsable)
		{
			this.parent = parent;

			container = new Panel();
			container.Dock = DockStyle.Top;
			container.AutoSize = true;
			container.AutoSizeMode = AutoSizeMode.GrowAndShrink;

			// Header control.
			header = new Panel();
			header.Dock = DockStyle.Top;
			header.Size = new Size(0, 22);
			header.MinimumSize = new Size(0, 22);
			// Keeps the header grid's colours matching the header panel whenever its background
			// changes.
			header.BackColorChanged += new EventHandler(HeaderBackColourChanged);

			header_grid = new DataGridView();
			header_grid.Parent = header;
			header_grid.ReadOnly = true;
			header_grid.CellBorderStyle = DataGridViewCellBorderStyle.None;
			header_grid.BorderStyle = BorderStyle.None;
			header_grid.BackgroundColor = header.BackColor;
			header_grid.DefaultCellStyle.SelectionBackColor = header.BackColor;
			header_grid.DefaultCellStyle.BackColor = header.BackColor;
			header_grid.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
			header_grid.DefaultCellStyle.SelectionForeColor = Color.Black;
			// The grid starts at x 30 to clear the 16 pixel button at x 3, and its 18 pixel height
			// at y 2 leaves 2 pixels above and below inside the 22 pixel header.
			header_grid.Location = new Point(30, 2);
			header_grid.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.None;
			header_grid.Size = new Size(400, 18);
			header_grid.ScrollBars = ScrollBars.None;
			header_grid.RowTemplate.MinimumHeight = 18;
			header_grid.RowTemplate.Height = 18;
			header_grid.ColumnHeadersVisible = false;
			header_grid.RowHeadersVisible = false;
			header_grid.AllowUserToResizeColumns = false;
			header_grid.AllowUserToResizeRows = false;

			// Data grid control.
			grid_container = new Panel();
			grid_container.Dock = DockStyle.Top;
			grid_container.Size = new Size(0, 50);
			grid_container.MinimumSize = new Size(0, 50);
			grid_container.AutoSize = true;
			grid_container.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			// Hidden until the block is expanded through the collapse button; shown from the start
			// when the block has no collapse button.
			grid_container.Visible = !collapsable;

			data_grid = new DataGridView();
			data_grid.AutoSize = true;
			data_grid.BorderStyle = BorderStyle.None;
			data_grid.ColumnHeadersDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
			data_grid.EnableHeadersVisualStyles = false;
			data_grid.ColumnHeadersDefaultCellStyle.BackColor = Color.FromArgb(198, 219, 247);
			data_grid.ColumnHeadersDefaultCellStyle.Font = new Font(data_grid.Font, FontStyle.Bold);

			// Footer control.
			footer = new Panel();
			footer.Parent = container;
			footer.Dock = DockStyle.Top;
			footer.Height = 16;

			// Add controls in reverse order.
			grid_container.Controls.Add(data_grid);
			container.Controls.Add(footer);
			container.Controls.Add(grid_container);
			// With top docking, the control added last takes the top slot, so the header ends up
			// above the grid area and the footer below it.
			container.Controls.Add(header);

			if (parent != null)
			{
				parent.Controls.Add(container);
			}

			this.collapsable = collapsable;
			// Blocks with a collapse button start collapsed, matching the hidden grid container set
			// above.
			expanded = !collapsable;
			if (collapsable)
			{
				collapse_button = new Button();
				collapse_button.Parent = header;
				collapse_button.Size = new Size(16, 16);
				collapse_button.FlatStyle = FlatStyle.Flat;
				collapse_button.FlatAppearance.BorderSize = 0;
				collapse_button.Location = new Point(3, 2);
				collapse_button.Click += new EventHandler(collapse_button_Click);
			}
		}

		/// <summary>
		/// Writes cell by cell into the first row, so the header grid must already have a row 0;
		/// for example, three columns and {"A","B"} set cells 0 and 1 and leave cell 2 as it was.
		/// </summary>
		private void SetHeaderText(string[] text)
		{
			int index = 0;
			if (text.Length <= header_grid.ColumnCount)
			{
				foreach (string value in text)
				{
					header_grid.Rows[0].Cells[index].Value = value;
					index++;
				}
			}
		}

		private void HeaderBackColourChanged(object sender, EventArgs e)
		{
			header_grid.BackgroundColor = header.BackColor;
			header_grid.DefaultCellStyle.SelectionBackColor = header.BackColor;
			header_grid.DefaultCellStyle.BackColor = header.BackColor;
		}

		/// <summary>
		/// Shared by both index setters so each stores its value and then refreshes the button
		/// through ExpandCollapse.
		/// </summary>
		private void ChangeImageIndex(ref int index, int value)
		{
			index = value;
			ExpandCollapse();
		}

		/// <summary>
		/// The grid container is shown only while expanded. Without a collapse button the
		/// visibility still follows the expanded flag, which then starts true.
		/// </summary>
		private void ExpandCollapse()
		{
			if (expanded)
			{
				grid_container.Visible = true;
				if (collapse_button != null)
				{
					collapse_button.ImageIndex = collapse_index;
				}
			}
			else
			{
				grid_container.Visible = false;
				if (collapse_button != null)
				{
					collapse_button.ImageIndex = expand_index;
				}
			}
		}

		private void collapse_button_Click(object sender, EventArgs e)
		{
			expanded = !expanded;
			ExpandCollapse();
			// Moves focus from the button to the header after the toggle.
			header.Focus();
		}
	}

	/// <summary>
	/// Scrolling host that creates blocks with shared settings and keeps them in creation order.
	/// </summary>
	public class DataPanel
	{
		private Panel container;
		private IList<DataPanelBlock> panel_blocks;

		private Control parent;
		private DockStyle dock;
		private Size size;
		private Color background_colour;
		private bool collapsable;
		private ImageList images;
		private int expand_index;
		private int collapse_index;
		/// <summary>
		/// Cursor shared by First and Next; Next continues from wherever the last call left it.
		/// </summary>
		private int block_index;

		public IList<DataPanelBlock> Blocks
		{
			get
			{
				return panel_blocks;
			}
		}

		public DockStyle Dock
		{
			get
			{
				return dock;
			}
			set
			{
				// The container is docked and the stored dock value returned by the getter follows it.
				dock = value;
				container.Dock = value;
			}
		}

		public Size Size
		{
			get
			{
				return container.Size;
			}
			set
			{
				container.Size = value;
			}
		}

		public Color BackColour
		{
			get
			{
				return container.BackColor;
			}
			set
			{
				container.BackColor = value;
			}
		}

		public bool Collapsable
		{
			get
			{
				return collapsable;
			}
			set
			{
				collapsable = value;
			}
		}
		
		public ImageList Images
		{
			// Like the other settings here, this affects only blocks created by later Add calls,
			// not existing ones.
			set
			{
				images = value;
			}
		}

		public int ExpandIndex
		{
			set
			{
				expand_index = value;
			}
		}

		public int CollapseIndex
		{
			set
			{
				collapse_index = value;
			}
		}

		/// <summary>
		/// The parent must be non-null, since the container is added to its Controls at once; new
		/// panels default to collapsible blocks.
		/// </summary>
		public DataPanel(Control parent)
		{
			this.parent = parent;
			container = new Panel();
			container.AutoScroll = true;
			parent.Controls.Add(container);

			background_colour = container.BackColor;
			size = container.Size;
			dock = DockStyle.None;
			panel_blocks = new List<DataPanelBlock>();
			collapsable = true;
		}

		/// <summary>
		/// Builds a block with the panel's current collapsable flag, images and image indexes.
		/// Images are set before the indexes so the button image resolves as soon as the state is
		/// applied. The block is placed in the scrolling container and added to Blocks.
		/// </summary>
		public DataPanelBlock Add()
		{
			DataPanelBlock block = new DataPanelBlock(null, collapsable);
			block.Images = images;
			block.ExpandIndex = expand_index;
			block.CollapseIndex = collapse_index;
			block.Header.BackColor = Color.FromArgb(198, 219, 247);
			block.Parent = container;
			panel_blocks.Add(block);

			return block;
		}

		/// <summary>
		/// Resets the cursor to 0 and returns the first block, or null when there are none.
		/// </summary>
		public DataPanelBlock First()
		{
			DataPanelBlock ret_val = null;

			block_index = 0;
			if (panel_blocks.Count > 0)
			{
				ret_val = panel_blocks[block_index];
			}

			return ret_val;
		}

		/// <summary>
		/// Advances the cursor and returns that block, or null once past the end; with two blocks,
		/// First gives [0], Next gives [1], and every later Next gives null while the cursor keeps
		/// rising.
		/// </summary>
		public DataPanelBlock Next()
		{
			DataPanelBlock ret_val = null;

			block_index++;
			if (block_index < panel_blocks.Count)
			{
				ret_val = panel_blocks[block_index];
			}

			return ret_val;
		}
	}

	/// <summary>
	/// Handler signature carrying only the sender, with no event arguments.
	/// </summary>
	public delegate void ItemAddedEventHandler(object sender);
}
