using ServiceTool.Services;
using ServiceTool.FormFactory;
using ServiceTool.FormFactory.Presenter;

namespace ServiceTool.FormFactory
{
    /// <summary>
    /// Overrides only the services overload; every other overload still returns null.
    /// </summary>
    public class ViewAboutFactory : DialogFormFactory
    {

        #region Public Methods

        /// <summary>
        /// Form to display the About information.
        /// </summary>
        /// <param name="services">Services interface object.</param>
        /// <returns>DialogForm object is returned.</returns>
        public override DialogForm GetDialogForm(IServiceToolServices services)
        {
            // ViewAbout receives the services so its presenter can query support file versions.
            return (new ViewAbout(services));
        }

        #endregion
    }
}
