/*
 * Runs a warning dialog: the constructor puts the given text into the view, sets the title from
 * the resources and binds the OK button to a command that closes the view.
 */
using System.Text;
using System.Resources;
using ServiceTool.CommandManagement;

namespace ServiceTool.FormFactory
{
    public class ViewWarningDialogPresenter
    {
        private readonly IViewWarningDialog view;
        private CommandManager				command_manager;
        private ResourceManager resourceManager;


        /// <summary>
        /// The constructor calls Initialise itself, so no separate setup call is needed, unlike the
        /// manage-filters presenter.
        /// </summary>
        public ViewWarningDialogPresenter(IViewWarningDialog view, string text)
        {
			this.view = view;
            view.WarningText = text;
            this.Initialise();

        }

        private void Initialise()
        {
            resourceManager = new ResourceManager("ServiceTool.FormFactory.Resources.FormFactoryPresenter", typeof(ViewWarningDialogPresenter).Assembly);
            view.Title = resourceManager.GetString("Str_Warning");

            // The null check creates the command manager only once, even if Initialise runs again.
            if (this.command_manager == null)
			{
				this.InitialiseCommandManager();			
			}


        }

        private void InitialiseCommandManager()
        {
            command_manager = new CommandManager();
            command_manager.Commands.Add(new Command("OK", new Command.ExecuteHandler(OnOK)));
            // Binding OKButton to the OK command makes that button run OnOK, which closes the
            // view.
            command_manager.Commands["OK"].CommandInstances.Add(new object[] { view.OKButton });
    
        }

        #region Command Handlers
        public void OnOK(Command cmd)
        {
            view.Close();
        }

 
        #endregion
    }
}
