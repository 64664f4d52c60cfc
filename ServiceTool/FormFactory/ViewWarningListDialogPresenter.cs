/*
 * Presents a warning dialog. The constructor sets the warning text and then calls Initialise.
 * Initialise loads the caption from the resource file and wires the OK button to close the view.
 * It also copies each item of the given list into the view's list box.
 */
using System.Collections.Generic;
using System.Text;
using System.Resources;
using ServiceTool.CommandManagement;

namespace ServiceTool.FormFactory
{
  public class ViewWarningListDialogPresenter
  {
    //Private Fields
    readonly private IViewWarningListDialog view;
    private CommandManager command_manager;
    /// <summary>
    /// Held from the constructor and enumerated in Initialise, so a null list throws there.
    /// </summary>
    private List<object> list;
    private ResourceManager resourceManager;
    #region Definition for ViewWarningListDialogPresenter Constructor
    /// <summary>
    /// Constructor
    /// </summary>
    public ViewWarningListDialogPresenter(IViewWarningListDialog view, string text, List<object> list)
    {
      this.view = view;
      this.list = list;
      view.WarningText = text;

      Initialise();
    }
    #endregion

    /// <summary>
    /// Initialise presenter.
    /// </summary>
    private void Initialise()
    {
      resourceManager = new ResourceManager("ServiceTool.FormFactory.Resources.FormFactoryPresenter", typeof(ViewWarningListDialogPresenter).Assembly);
      view.Title = resourceManager.GetString("Str_Warning");
      // Skips rebuilding the commands when a manager already exists.
      if (command_manager == null)
        InitialiseCommandManager();

      // Clearing first leaves the box holding only this list's items, in list order.
      view.ListBox.Items.Clear();
      foreach (object obj in list)
      {
        view.ListBox.Items.Add(obj);
      }

    }

    /// <summary>
    /// Initialises CommandManager
    /// </summary>
    private void InitialiseCommandManager()
    {
      command_manager = new CommandManager();

      // OK has no update handler, and its only action is closing the view.
      command_manager.Commands.Add(new Command("OK", new Command.ExecuteHandler(OnOK), null));

      command_manager.Commands["OK"].CommandInstances.Add(view.OKButton);

    }

    #region OnOK
    /// <summary>
    ///Close the form
    /// </summary>
    public void OnOK(Command cmd)
    {
      view.Close();
    }
    #endregion
  }
}
