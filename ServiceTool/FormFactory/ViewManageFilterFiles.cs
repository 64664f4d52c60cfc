using System;
using ServiceTool.Services;

namespace ServiceTool.FormFactory
{
    /// <summary>
    /// Lists the filters of the filter files to add, edit, delete, import and export them.
    /// </summary>
    public class ViewManageFilterFiles : ViewManageFiles, IViewManageFilterFiles
    {
        private ViewManageFilterFilesPresenter presenter;

        public ViewManageFilterFiles(IServiceToolServices services)
        {
            presenter = new ViewManageFilterFilesPresenter(this);
            presenter.Services = services;
            presenter.Initialise();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && presenter != null)
            {
                presenter.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
