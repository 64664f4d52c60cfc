/*
 * Drives a warning dialog with a single OK button: the constructor shows the given text, sets the
 * title from the shared resources and binds the button, which records DialogResult.OK on the view
 * and closes it.
 */
using System;
using System.Resources;
using System.Windows.Forms;
using ServiceTool.CommandManagement;

namespace ServiceTool.FormFactory
{
    public class ViewOkDialogPresenter
    {
        private readonly IViewOkDialog view;

        private CommandManager command_manager;

        private ResourceManager resourceManager;

        /// <summary>
        /// All setup happens here, so constructing the presenter is enough to make the dialog
        /// usable.
        /// </summary>
        public ViewOkDialogPresenter(IViewOkDialog view, String text)
        {
            this.view = view;
            view.DialogText = text;
            Initialise();
        }

        private void Initialise()
        {
            resourceManager = new ResourceManager("ServiceTool.FormFactory.Resources.FormFactoryPresenter", typeof(ViewOkDialogPresenter).Assembly);
            view.Title = resourceManager.GetString("Str_Warning");
            if (command_manager == null) InitialiseCommandManager();
        }

        private void InitialiseCommandManager()
        {
            command_manager = new CommandManager();
            command_manager.Commands.Add(new Command("OK", new Command.ExecuteHandler(OnOK), null));

            command_manager.Commands["OK"].CommandInstances.Add(new object[] { view.OKButton });
        }

        public void OnOK(Command cmd)
        {
            // Result is set before Close so the caller can read it once the dialog ends.
            view.Result = DialogResult.OK;
            view.Close();
        }
    }
}
