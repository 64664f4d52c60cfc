/*
 * A borderless, buttonless DevExpress popup edit that looks like centred link text. It opens on a
 * single click or Space, underlines on hover, and widens itself to fit its text on each paint. A
 * FilterPopupMenu attached through PopupMenu is its popup control. When that menu raises
 * SelectionChanged, the chosen item's Value becomes EditValue unless IsReadOnly is set, and then
 * the popup closes and the font goes back to regular.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using DevExpress.XtraEditors;
using DevExpress.Utils;

namespace ServiceTool.Controls
{
	/// <summary>
	/// Summary description for FilterEdit.
	/// </summary>
	public class FilterEdit : PopupContainerEdit
	{
        private bool is_readonly;

        /// <summary>
        /// When true, a menu selection still closes the popup and resets the font, but EditValue is
        /// left unchanged.
        /// </summary>
        public bool IsReadOnly
        {
            set { is_readonly = value; }
            get { return is_readonly; }
        }
        private FilterPopupMenu popup_menu;
        private Font own_font;

        public FilterPopupMenu PopupMenu
        {
            get { return popup_menu; }
            set { SetPopupMenu( value ); }
        }
        public FilterEdit()
        {
            BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            Properties.ShowDropDown = DevExpress.XtraEditors.Controls.ShowDropDown.SingleClick;
            Properties.ShowPopupCloseButton = false;
            Properties.PopupSizeable = false;
            Properties.PopupFormMinSize = new Size(100, 0);
            Properties.UsePopupControlMinSize = true;
            Properties.Buttons.Clear();
            Properties.Appearance.TextOptions.HAlignment = HorzAlignment.Center;
            Properties.Appearance.Options.UseTextOptions = true;

            Height = 20;
            System.Console.WriteLine(Thread.CurrentThread.CurrentUICulture.Name);
            Cursor = Cursors.Hand;
            Tag = true;
            is_readonly = false;
        }
        /// <summary>
        /// If a different menu was attached before, it is unhooked first so it no longer drives
        /// this edit. The += line dereferences menu, so a null menu throws.
        /// </summary>
        private void SetPopupMenu(FilterPopupMenu menu)
        {
            if (popup_menu != null && popup_menu != menu)
            {
                popup_menu.SelectionChanged -= new System.EventHandler(MenuSelectionChanged);
            }
            popup_menu = menu;
            popup_menu.SelectionChanged += new System.EventHandler(MenuSelectionChanged);
            Properties.PopupControl = popup_menu;
        }
        /// <summary>
        /// After one selection the handler removes itself from the menu. Later selections reach
        /// this edit only once PopupMenu is assigned again. Removal works with a fresh delegate
        /// because delegates compare by target and method.
        /// </summary>
        private void MenuSelectionChanged(object sender, System.EventArgs e)
        {
            FilterPopupMenu fm = PopupMenu;
            if (!is_readonly)
            {
                // Assumes the menu has a selected item; the menu sets it from hover or arrow keys
                // before the item's click fires.
                this.EditValue = fm.SelectedItem.Value;
            }
            Properties.Appearance.TextOptions.HAlignment = HorzAlignment.Center;
            Properties.Appearance.Options.UseTextOptions = true;
            this.ClosePopup();
            SetFontStyle(FontStyle.Regular);
            fm.SelectionChanged -= new System.EventHandler(this.MenuSelectionChanged);            
        }
        /// <summary>
        /// Left and Right are not input keys, so they go on to dialog-key processing, which
        /// ProcessDialogKey below then declines.
        /// </summary>
        protected override bool IsInputKey(Keys keyData)
        {
            Keys k = keyData;
            switch (k)
            {
                case Keys.Right:
                    return false;
                case Keys.Left:
                    return false;
                default:
                    return base.IsInputKey(keyData);
            }
        }


        /// <summary>
        /// Returning false without calling the base keeps these keys from reaching the parent's
        /// dialog-key handling, such as moving focus between controls.
        /// </summary>
        protected override bool ProcessDialogKey(Keys keyData)
        {
            Keys k = keyData;
            switch (k)
            {
                case Keys.Left:
                case Keys.Up:
                case Keys.Right:
                case Keys.Down:
                case Keys.Insert:
                case Keys.Delete:
                    return false;
                default:
                    return base.ProcessDialogKey(keyData);
            }
        }
        /// <summary>
        /// If focus comes back while the popup is open, the menu is unhooked and the popup closed,
        /// so nothing gets picked.
        /// </summary>
        protected override void OnGotFocus(System.EventArgs e)
        {
            if (this.IsPopupOpen)
            {
                popup_menu.SelectionChanged -= new System.EventHandler(MenuSelectionChanged);
                this.ClosePopup();
            }
            base.OnGotFocus(e);
        }
        /// <summary>
        /// While the popup is open the font is left alone, so the hover underline doesn't flicker
        /// during menu use.
        /// </summary>
        protected override void OnMouseEnter(System.EventArgs e)
        {
            if (!this.IsPopupOpen)
            {
                SetFontStyle(FontStyle.Underline);
            }

            base.OnMouseEnter(e);
        }
        protected override void OnMouseLeave(System.EventArgs e)
        {
            if (!this.IsPopupOpen)
            {
                SetFontStyle(FontStyle.Regular);
            }
            base.OnMouseLeave(e);
        }
        /// <summary>
        /// Builds a new font from the current one with the given style. The previous font created
        /// here is disposed only after the new one is in place, so the control never holds a
        /// disposed font. The first call leaves the inherited font undisposed because own_font is
        /// still null.
        /// </summary>
        internal void SetFontStyle(FontStyle style)
        {
            Font old = own_font;
            own_font = new Font(Font, style);
            Font = own_font;
            if (old != null)
            {
                old.Dispose();
            }
        }
        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Space)
            {
                this.ShowPopup();
            }
            base.OnKeyDown(e);
        }
        protected override void OnPaint(PaintEventArgs e)
        {
            SizeF sz;

            sz = new SizeF();
            // Fits the width to the text. If the text measures 41.6 wide, Convert.ToInt32 rounds
            // it to 42 and Width becomes 44. Empty text measures 0 and keeps the current width.
            sz = e.Graphics.MeasureString(Text, Font);
            if (sz.Width > 0)
            {
                Width = System.Convert.ToInt32(sz.Width) + 2;
            }

            base.OnPaint(e);
        }

        private void PopupContainerEditGotFocus(object sender, System.EventArgs e)
        {
            PopupContainerEdit p = (PopupContainerEdit)sender;
            if (p.IsPopupOpen)
            {
                p.ClosePopup();
            }
        }
    }
}
