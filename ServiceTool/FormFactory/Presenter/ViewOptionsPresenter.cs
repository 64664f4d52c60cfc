/*
 * Drives the options dialog for an IViewOptions view. Initialise takes the window title from the
 * shared presenter resources and binds OK and Cancel commands to the view's buttons once. It then
 * loads the General page check boxes from options held by the services and shows that page. OK
 * writes each check box back through SetOption before closing, while Cancel closes and leaves
 * stored options as they were. Services must be assigned before Initialise, because loading the
 * settings reads from it.
 */
using System;
using System.Windows.Forms;
using System.Resources;
using ServiceTool.CommandManagement;
using ServiceTool.Services;
using ServiceTool.TransferObjects;
using ServiceTool.Controls;

namespace ServiceTool.FormFactory.Presenter
{
    public class ViewOptionsPresenter
    {
        /// <summary>
        /// General is the only member, so SetMenuPage has only the general panel to show.
        /// </summary>
        private enum MenuPages
        {
            General
        };

        private IViewOptions view;

        private IServiceToolServices services;

        private CommandManager command_manager;

        private ResourceManager resourceManager;

        public IServiceToolServices Services
        {
            get { return services; }
            set { services = value; }
        }

        public ViewOptionsPresenter(IViewOptions view)
        {
            this.view = view;
        }

        public void Initialise()
        {
            // Resources are looked up in the assembly holding ViewOkDialogPresenter, under the
            // shared FormFactoryPresenter base name.
            resourceManager = new ResourceManager("ServiceTool.FormFactory.Resources.FormFactoryPresenter", typeof(ViewOkDialogPresenter).Assembly);
            view.Title = resourceManager.GetString("Str_ServiceTool_Options");

            // The guard keeps repeated Initialise calls from registering OK and Cancel against the
            // buttons a second time.
            if (command_manager == null) InitialiseCommandManager();

            InitialiseSettings();
        }

        private void InitialiseCommandManager()
        {
            command_manager = new CommandManager();
            // UpdateOKCommand has an empty body, so this presenter never changes the OK command's
            // enabled state.
            command_manager.Commands.Add(new Command("OK", new Command.ExecuteHandler(OnOK), new Command.UpdateHandler(UpdateOKCommand)));
            command_manager.Commands.Add(new Command("Cancel", new Command.ExecuteHandler(OnCancel), null));

            command_manager.Commands["OK"].CommandInstances.Add(new object[] { view.OKButton });
            command_manager.Commands["Cancel"].CommandInstances.Add(new object[] { view.CancelButton });
        }

        private void InitialiseSettings()
        {
            // Display the General Settings by default
            GetGeneralOptionsSettings();
            SetMenuPage(MenuPages.General);
        }

        private void OnOK(Command cmd)
        {
            UpdateSettings();
            view.Close();
        }

        private void OnCancel(Command cmd)
        {
            view.Close();
        }

        private void UpdateOKCommand(Command cmd)
        {
        }

        private void SetMenuPage(MenuPages page)
        {
            // Generate the new page
            switch (page)
            {
                case MenuPages.General: DisplayGeneralOptionsPage(); break;
            }

        }

        private void DisplayGeneralOptionsPage()
        {
            view.MenuTitle = resourceManager.GetString("Str_General_Options");
            // The first image of the view's large image list is used as the page icon, so that
            // list needs at least one image.
            view.MenuImage.Image = view.LargeImages.Images[0];
            view.GeneralPanel.Visible = true;
        }

        private void GetGeneralOptionsSettings()
        {
            // Convert.ToBoolean turns a null option into false, so an option never stored shows
            // unchecked, while a value it cannot parse throws.
            view.IncludeCategoriesCheckEdit.EditValue   = Convert.ToBoolean(services.GetOption("IncludeCategories"));
            view.IncludeDevicesCheckEdit.EditValue      = Convert.ToBoolean(services.GetOption("IncludeDevices"));
            view.IncludeLogsCheckEdit.EditValue         = Convert.ToBoolean(services.GetOption("IncludeLogs"));
            view.IncludeHistoriesCheckEdit.EditValue    = Convert.ToBoolean(services.GetOption("IncludeHistories"));
            view.OpenExportedFileCheckEdit.EditValue    = Convert.ToBoolean(services.GetOption("OpenFileAfterExport"));
        }

        private void UpdateSettings()
        {
            UpdateGeneralOptions();
        }

        private void UpdateGeneralOptions()
        {
            // Each editor's EditValue is passed without conversion, so the option receives
            // whatever object the check edit holds.
            services.SetOption("IncludeCategories", view.IncludeCategoriesCheckEdit.EditValue);
            services.SetOption("IncludeDevices", view.IncludeDevicesCheckEdit.EditValue);
            services.SetOption("IncludeLogs", view.IncludeLogsCheckEdit.EditValue);
            services.SetOption("IncludeHistories", view.IncludeHistoriesCheckEdit.EditValue);
            services.SetOption("OpenFileAfterExport", view.OpenExportedFileCheckEdit.EditValue);
        }
    }
}
