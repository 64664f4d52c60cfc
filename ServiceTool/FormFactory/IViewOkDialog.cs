using System;
using System.Windows.Forms;
using ServiceTool.Controls;

namespace ServiceTool.FormFactory
{
    /// <summary>
    /// Populates the CancelOKDialog form.
    /// You can set the results of the User into the Result-Property. 
    /// </summary>
    public interface IViewOkDialog
    {
        /// <summary>
        /// Gets the OK-Button
        /// </summary>
        /// <value>
        /// The OK-Button.
        /// </value>
        Button OKButton { get; }
        /// <summary>
        /// Gets or sets the result of the Dialog.
        /// </summary>
        /// <remarks>
        /// Use this property to set the results of the 
        /// dialog. They only become valid if the user 
        /// clicks on the OK-Button.
        /// </remarks>
        DialogResult Result { get; set; }
        /// <summary>
        /// Gets or sets the Title text.
        /// </summary>
        /// <value>
        /// The Title text.
        /// </value>
        String Title { set; }
        /// <summary>
        /// Gets or sets the dialog text.
        /// </summary>
        /// <value>
        /// The dialog text.
        /// </value>
        String DialogText { set; }
        /// <summary>
        /// Closes the Dialog
        /// </summary>
        void Close();
    }
}
