/*
 * Drives a warning dialog with OK and Cancel buttons. The constructor shows the given text, sets
 * the title from the shared resources and binds both buttons, and each button records its
 * DialogResult on the view before closing it.
 */
using System;
using System.Resources;
using System.Text;
using System.Windows.Forms;
using ServiceTool.CommandManagement;

namespace ServiceTool.FormFactory
{
    public class ViewOkCancelDialogPresenter
    {
        private readonly IViewOkCancelDialog view;

        private CommandManager command_manager;

        private ResourceManager resourceManager;

        /// <summary>
        /// Construction alone completes setup; callers need no separate Initialise call.
        /// </summary>
        public ViewOkCancelDialogPresenter(IViewOkCancelDialog view, String text)
        {
            this.view = view;
            view.DialogText = text;
            Initialise();
        }

        private void Initialise()
        {
            resourceManager = new ResourceManager("ServiceTool.FormFactory.Resources.FormFactoryPresenter", typeof(ViewOkCancelDialogPresenter).Assembly);
            view.Title = resourceManager.GetString("Str_Warning");
            // The null check keeps the buttons from being bound twice if Initialise runs again.
            if (command_manager == null) InitialiseCommandManager();
        }

        private void InitialiseCommandManager()
        {
            command_manager = new CommandManager();
            command_manager.Commands.Add(new Command("Cancel", new Command.ExecuteHandler(OnCancel), null));
            command_manager.Commands.Add(new Command("OK", new Command.ExecuteHandler(OnOK), null));

            command_manager.Commands["Cancel"].CommandInstances.Add(new object[] { view.CancelButton });
            command_manager.Commands["OK"].CommandInstances.Add(new object[] { view.OKButton });
        }

        public void OnCancel(Command cmd)
        {
            // Result is set before Close so whoever shows the dialog can tell which button ended
            // it.
            view.Result = DialogResult.Cancel;
            view.Close();
        }

        public void OnOK(Command cmd)
        {
            view.Result = DialogResult.OK;
            view.Close();
        }
    }
}
