using ServiceTool.Services;

namespace ServiceTool.FormFactory
{
    /// <summary>
    /// Only the services overload is overridden; asking for a starting selection by id uses the
    /// base version and gets null.
    /// </summary>
    public class ManageFilterFilesFactory : DialogFormFactory
    {
        #region Public Methods

        /// <summary>
        /// Form to Support Filter File selection.
        /// </summary>
        /// <param name="services">IServiceToolServices interface.</param>
        /// <returns>DialogForm object is returned.</returns>
        public override DialogForm GetDialogForm(IServiceToolServices services)
        {
            // The services are passed on so the dialog can list and manage the filter files.
            return (new ViewManageFilterFiles(services));
        }
        #endregion
    }
}
