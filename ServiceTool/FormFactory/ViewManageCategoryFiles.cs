using System;
using ServiceTool.Services;

namespace ServiceTool.FormFactory
{
    /// <summary>
    /// Lists the categories of the category files to add, edit, delete, import and export them.
    /// </summary>
    public class ViewManageCategoryFiles : ViewManageFiles, IViewManageCategoryFiles
    {
        private ViewManageCategoryFilesPresenter presenter;

        public ViewManageCategoryFiles(IServiceToolServices services)
        {
            presenter = new ViewManageCategoryFilesPresenter(this);
            presenter.Services = services;
            presenter.Initialise();
        }

        protected override void Dispose(bool disposing)
        {
            // The grid goes first: disposing it raises its selection change, which needs the
            // presenter's services.
            base.Dispose(disposing);
            if (disposing && presenter != null)
            {
                presenter.Dispose();
            }
        }
    }

    public class ManageCategoryFilesFactory : DialogFormFactory
    {
        public override DialogForm GetDialogForm(IServiceToolServices services)
        {
            return new ViewManageCategoryFiles(services);
        }
    }
}
