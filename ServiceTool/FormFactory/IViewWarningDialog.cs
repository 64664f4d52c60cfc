using System;

namespace ServiceTool.FormFactory
{
    /// <summary>
    /// Represents the connection between a view that implements the IViewWarningDialog interface
    /// and the presenter.
    /// </summary>
    public interface IViewWarningDialog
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
        /// Closes the view.
        /// </summary>
        void Close();
    }
}
