using System;
using System.Windows.Forms;

namespace ServiceTool.FormFactory
{
    /// <summary>
    /// Represents the connection between a view that implements the IViewWarningListDialog interface
    /// and the presenter.
    /// </summary>
    public interface IViewWarningListDialog
    {
        /// <summary>
        /// Gets or sets the title of the dialog.
        /// </summary>
        String Title { set; }
        /// <summary>
        /// Gets or sets the warning text.
        /// </summary>
        String WarningText { set; }
        /// <summary>
        /// Gets the OK-Button
        /// </summary>
        System.Windows.Forms.Button OKButton { get; }
        /// <summary>
        /// Gets the list box.
        /// </summary>
        /// <value>
        /// The list box.
        /// </value>
        System.Windows.Forms.ListBox ListBox { get; }
        /// <summary>
        /// Closes the view.
        /// </summary>
        void Close();
    }
}
