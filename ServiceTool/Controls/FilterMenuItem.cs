/*
 * One clickable row of a FilterPopupMenu: a white label, 18 pixels high and docked to the top,
 * with an optional image on the left and an arbitrary Value. Pointing at the row gives it focus,
 * and focus paints it in the system highlight colours. A click or Return raises SelectionChanged
 * before the base click handling. Index stays -1 until the menu assigns the row's position.
 */
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.Utils;

namespace ServiceTool.Controls
{
	/// <summary>
	/// Summary description for FilterMenuItem.
	/// </summary>
	public class FilterMenuItem : LabelControl
	{
        public event System.EventHandler SelectionChanged;
        
        private object value;
        private int index = -1;

        public object Value
        {
            set { this.value = value; }
            get { return this.value; }
        }

        public int Index
        {
            get { return index; }
            set { index = value; }
        }
        public Image Image
        {
            get
            {
                return Appearance.Image;
            }
            set
            {
                Appearance.Image = value;
            }
            
        }
        public FilterMenuItem(string text, object value)
        {
            Text = text;
            this.value = value;
            AutoSizeMode = LabelAutoSizeMode.Vertical;
            Height = 18;
            MouseEnter += new System.EventHandler(MenuItemMouseEnter);
            Appearance.ImageAlign = ContentAlignment.MiddleLeft;
            ImageAlignToText = ImageAlignToText.LeftCenter;
            Appearance.Options.UseImage = true;
            BackColor = Color.White;
            Dock = DockStyle.Top;
        }

        protected override void OnGotFocus(System.EventArgs e)
        {
            // These names resolve to the system colours, so the focused row follows the user's
            // highlight scheme.
            ForeColor = Color.FromName("HighlightText");
            BackColor = Color.FromName("Highlight");

            base.OnGotFocus(e);
        }
        protected override void OnLostFocus(System.EventArgs e)
        {
            ForeColor = Color.Black;
            BackColor = Color.White;

            base.OnLostFocus(e);
        }
        protected override void OnKeyDown(KeyEventArgs e)
        {
            System.EventArgs ea = new System.EventArgs();

            // Return goes through OnClick, so the keyboard and the mouse raise SelectionChanged
            // the same way.
            if (e.KeyCode == Keys.Return)
            {
                OnClick(ea);
            }
            base.OnKeyDown(e);
        }
        /// <summary>
        /// SelectionChanged is raised before the base Click event, so the menu handles it ahead of
        /// any Click subscribers.
        /// </summary>
        protected override void OnClick(System.EventArgs e)
        {
            if (SelectionChanged != null)
            {
                SelectionChanged(this, new System.EventArgs());
            }
            base.OnClick( e );
        }

        /// <summary>
        /// Giving focus on hover moves the highlight to this row, and the row that loses focus
        /// falls back to black on white.
        /// </summary>
        private void MenuItemMouseEnter(object sender, System.EventArgs e)
        {
            Select();
        }
    }
}
