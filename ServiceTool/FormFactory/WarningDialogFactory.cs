using System;

namespace ServiceTool.FormFactory
{
    /// <summary>
    /// Same overload as OkDialogFactory, but creates a ViewWarningDialog from the same text.
    /// </summary>
    public class WarningDialogFactory : DialogFormFactory
    {
        #region Public Methods

        /// <summary>
        /// Form to display warning.
        /// </summary>
        /// <param name="text">String to display.</param>
        /// <returns>DialogForm object is returned.</returns>
        public override DialogForm GetDialogForm(string text)
        {
            // The text is shown as the warning message; a new form is created on every call.
            return (new ViewWarningDialog(text));
        }

        #endregion
    }
}
