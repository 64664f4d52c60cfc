/*
 * Describes an OK/Cancel dialog that shows a list of entries between a write-only header and
 * footer.
 */
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace ServiceTool.FormFactory
{
    public interface IViewOkCancelListDialog
    {
        #region Labels

        string Title { set; }
        string DialogHeader { set; }
        string DialogFooter { set; }

        #endregion

        #region Buttons

        Button CancelButton
        {
            get;
        }

        Button OKButton
        {
            get;
        }

        #endregion

        #region Controls

        /// <summary>
        /// A DevExpress ListBoxControl, not a WinForms ListBox.
        /// </summary>
        ListBoxControl ListBox
        {
            get;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Settable, so the answer can be stored on the view and read by the caller afterwards.
        /// </summary>
        DialogResult Result
        {
            get;
            set;
        }

        #endregion

        #region Methods

        void Close();

        #endregion

    }
}
