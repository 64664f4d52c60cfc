/*
 * Describes a two-button confirmation dialog with write-only title and message text; Result can be
 * set and read, so the chosen answer can be stored and read back.
 */
using System.Windows.Forms;

namespace ServiceTool.FormFactory
{
    public interface IViewOkCancelDialog
    {
        #region Labels

        string Title { set; }
        string DialogText { set; }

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

        #region Properties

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
