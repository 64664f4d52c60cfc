/*
 * A 16 by 16 picture box with a hand cursor that shows the enabled image while the pointer is over
 * it and the disabled image otherwise, and carries an EditableTreeNode2 reference for whoever owns
 * it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ServiceTool.Controls;

namespace ServiceTool.Controls
{
	/// <summary>
	/// Summary description for FilterButton.
	/// </summary>
	public class FilterButton : PictureBox
	{
        /// <summary>
        /// Write-only, and it only takes effect on the next mouse enter, since nothing here
        /// repaints when it is set.
        /// </summary>
        public Image EnabledImage
        {
            set { enabled_image = value; }
        }
        public Image DisabledImage
        {
            set { disabled_image = value; }
        }

        private Image enabled_image;
        private Image disabled_image;

        private EditableTreeNode2 node;
        public EditableTreeNode2 Node
        {
            set { node = value; }
            get { return node; }
        }
        /// <summary>
        /// Leaves both images null, so hovering sets Image to null until EditabledImage and
        /// DisabledImage are assigned; Tag starts as false here, while the two-image constructor
        /// leaves Tag unset.
        /// </summary>
        public FilterButton()
		{
            Size = new Size(16, 16);
            Cursor = Cursors.Hand;
            Tag = false;
        }
        public FilterButton(Image enabled_image, Image disabled_image)
        {
            this.enabled_image = enabled_image;
            this.disabled_image = disabled_image;
            // Starts in the non-hover state.
            Image = disabled_image;
            Size = new Size(16, 16);
            Cursor = Cursors.Hand;
        }
        protected override void OnMouseEnter(System.EventArgs e)
        {
            Image = enabled_image;

            base.OnMouseEnter(e);
        }
        protected override void OnMouseLeave(System.EventArgs e)
        {
            Image = disabled_image;

            base.OnMouseLeave(e);
        }

    }
}
