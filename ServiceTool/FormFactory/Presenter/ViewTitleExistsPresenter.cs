/*
 * Drives the dialog shown when a filter or category title is already taken. It fills the view's
 * caption and warning texts from a resource file, shows the current title and lets the user type a
 * replacement of at most 20 characters. OK writes the typed text back into the held FilterTO or
 * CategoryTO and closes the view, while Cancel only closes it. OK is enabled only while
 * services.Exists reports the typed name as unused for that data object.
 */
using System;
using System.Text;
using System.Resources;
using ServiceTool.Services;
using ServiceTool.CommandManagement;
using ServiceTool.TransferObjects;

namespace ServiceTool.FormFactory.Presenter
{
  public class ViewTitleExistsPresenter
  {
    //Constants
    private const ushort MAX_TITLE_CHARS = 20;

    //Private Fields
    IServiceToolServices services;
    IViewTitleExistsDialog view;
    CommandManager command_manager;
    /// <summary>
    /// Expected to be a FilterTO or a CategoryTO; any other type leaves the texts unset and makes
    /// OK close without changing anything.
    /// </summary>
    object data;
    ResourceManager resourceManager;

    #region Definition for ViewTitleExistsPresenter Constructor
    /// <summary>
    /// Constructor
    /// </summary>
    public ViewTitleExistsPresenter(IViewTitleExistsDialog view, IServiceToolServices services, Object data)
    {
      this.view = view;
      this.services = services;
      this.data = data;
      // Must be created before InitialiseText, which reads every caption and warning string
      // through it.
      resourceManager = new ResourceManager("ServiceTool.FormFactory.Resources.FormFactoryPresenter", typeof(ViewTitleExistsPresenter).Assembly);
      InitialiseText();
      InitialiseCommandManager();
      // Limits typing to MAX_TITLE_CHARS, so a replacement title can hold at most 20 characters.
      view.NewNameTextBox.MaxLength = MAX_TITLE_CHARS;

    }
    #endregion

    /// <summary>
    /// Initialse the Form text
    /// </summary>
    private void InitialiseText()
    {
      // Compares exact runtime types, so an object of a class derived from FilterTO or CategoryTO
      // matches neither branch.
      if (data.GetType() == typeof(FilterTO))
      {
        view.Title = resourceManager.GetString("Str_Filter_Exists");
        view.WarningText = resourceManager.GetString("Str_Filter_Exists_Message");
        view.WarningText2 = resourceManager.GetString("Str_Filter_Exists_Message2");
        view.ExistingTitleText = ((FilterTO)data).Title;
      }
      else if (data.GetType() == typeof(CategoryTO))
      {
        view.Title = resourceManager.GetString("Str_Category_Exists");
        view.WarningText = resourceManager.GetString("Str_Category_Exists_Message");
        view.WarningText2 = resourceManager.GetString("Str_Category_Exists_Message2");
        view.ExistingTitleText = ((CategoryTO)data).Title;
      }
    }
    /// <summary>
    /// Initialises the CommandManager.
    /// </summary>
    private void InitialiseCommandManager()
    {
      command_manager = new CommandManager();

      // Only OK has an update handler, so its enabled state comes from UpdateOKCommand, while
      // Cancel has no such check.
      command_manager.Commands.Add(new Command("OK", new Command.ExecuteHandler(OnOK), new Command.UpdateHandler(UpdateOKCommand)));
      command_manager.Commands.Add(new Command("Cancel", new Command.ExecuteHandler(OnCancel), null));

      command_manager.Commands["OK"].CommandInstances.Add(view.OKButton);
      command_manager.Commands["Cancel"].CommandInstances.Add(view.CancelButton);
    }

    #region OnOK
    /// <summary>
    ///Saves the changes
    /// </summary>
    public void OnOK(Command cmd)
    {
      // The new title is assigned to the data object held by this presenter, using the same
      // exact-type tests as InitialiseText.
      if (data.GetType() == typeof(FilterTO))
        ((FilterTO)data).Title = view.NewNameTextBox.Text;
      else if (data.GetType() == typeof(CategoryTO))
        ((CategoryTO)data).Title = view.NewNameTextBox.Text;

      view.Close();
    }

    #endregion

    #region OnCancel
    public void OnCancel(Command cmd)
    {
      view.Close();
    }
    #endregion

    #region UpdateOKCommand
    /// <summary>
    /// Determine whether the OK button should be active
    /// </summary>
    public void UpdateOKCommand(Command cmd)
    {
      // Example: if services.Exists returns true for the typed name, OK is disabled, so the user
      // must enter a title not already in use.
      cmd.Enabled = !services.Exists(view.NewNameTextBox.Text, data);
    }
    #endregion
  }
}
