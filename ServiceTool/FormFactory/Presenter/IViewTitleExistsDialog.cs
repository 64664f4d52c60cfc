using System;
using System.Windows.Forms;

namespace ServiceTool.FormFactory.Presenter
{
    /// <summary>
    /// Contract between the duplicate-title dialog and its presenter. It takes a title, two warning
    /// texts and the existing title. It exposes OK and Cancel buttons and a text box, so the
    /// presenter can read a replacement name before closing the dialog.
    /// </summary>
    public interface IViewTitleExistsDialog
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
        /// Gets or sets the second warning text.
        /// </summary>
        String WarningText2 { set; }
        /// <summary>
        /// Gets or sets the third warning text.
        /// </summary>
        String ExistingTitleText { set; }
        /// <summary>
        /// Gets the OK-Button
        /// </summary>
        Button OKButton { get; }
        /// <summary>
        /// Gets the Cancel-Button
        /// </summary>
        Button CancelButton { get; }
        /// <summary>
        /// Gets the new name text box.
        /// </summary>
        TextBox NewNameTextBox { get; }
        /// <summary>
        /// Closes the view.
        /// </summary>
        void Close();
    }
}
