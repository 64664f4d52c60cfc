using System;
using System.Windows.Forms;

using ServiceTool.Services;

namespace ServiceTool.FormFactory
{
    public class OkDialogFactory : DialogFormFactory
    {
        #region Public Methods

        /// <summary>
        /// Form to display warning.
        /// </summary>
        /// <param name="text">String to display.</param>
        /// <returns>DialogForm object is returned.</returns>
        public override DialogForm GetDialogForm(string text)
        {
            return (new ViewOkDialog(text));
        }

        #endregion
    }
}
