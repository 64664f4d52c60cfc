/*
 * Sets up a confirmation dialog view with the given header and footer, a warning title from the
 * resources and one list box entry per item of the given list. The OK and Cancel buttons are tied
 * to handlers that store the matching DialogResult on the view and then close it.
 */
using System.Collections.Generic;
using System.Resources;
using System.Windows.Forms;

using ServiceTool.CommandManagement;
using ServiceTool.Services;
using ServiceTool.TransferObjects;

namespace ServiceTool.FormFactory
{
    public class ViewOkCancelListDialogPresenter
    {
        #region Private Members

        private readonly IViewOkCancelListDialog view;
        private CommandManager command_manager = null;
        private List<object> list;
        private ResourceManager resourceManager = null;

        #endregion Private Members

        #region Public Methods

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="view">
        /// IViewOkCancelListDialog.
        /// </param>
        /// <param name="header">
        /// Header text of the dialog.
        /// </param>
        /// <param name="footer">
        /// Footer text of the dialog.
        /// </param>
        /// <param name="list">
        /// List of drives information.
        /// </param>
        public ViewOkCancelListDialogPresenter(IViewOkCancelListDialog view, string header, string footer, List<object> list)
        {
            this.view = view;
            this.list = list;
            this.view.DialogHeader = header;
            this.view.DialogFooter = footer;

                // Runs after the list is stored, since it reads the list to fill the list box.
                Initialise();
        }

        #endregion Public Methods

        #region Private Methods

        private void Initialise()
        {
            resourceManager = new System.Resources.ResourceManager("ServiceTool.FormFactory.Resources.FormFactoryPresenter",
                                                                typeof(ViewOkCancelListDialogPresenter).Assembly);

            view.Title = resourceManager.GetString("Str_Warning");

            // This guard means a repeated initialisation keeps one command manager instead of
            // registering the commands again.
            if (command_manager == null)
            {
                InitialiseCommandManager();
            }

            view.ListBox.Items.Clear();

            // The list must not be null; an empty list leaves the list box empty. Items are added
            // as plain objects, so the list box shows each one's ToString text.
            foreach (object item in list)
            {
                view.ListBox.Items.Add(item);
            }
            
        }

        private void InitialiseCommandManager()
        {
            command_manager = new CommandManager();

            command_manager.Commands.Add(
                new Command("Cancel", new Command.ExecuteHandler(OnCancel), null));
            command_manager.Commands.Add(
                new Command("OK", new Command.ExecuteHandler(OnOK), null));

            // Buttons are attached by command name, which must match the names registered just
            // above.
            command_manager.Commands["Cancel"].CommandInstances.Add(new object[] { view.CancelButton });
            command_manager.Commands["OK"].CommandInstances.Add(new object[] { view.OKButton });
        }

        #endregion Private Methods
        #region Command Handlers

        public void OnCancel(Command cmd)
        {
            // Result is set before Close so it already holds the user's choice when the dialog
            // closes.
            view.Result = DialogResult.Cancel;

            view.Close();
        }

        public void OnOK(Command cmd)
        {
            view.Result = DialogResult.OK;

            view.Close();
        }

        #endregion
    }
}
