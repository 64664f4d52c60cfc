/*
 * Drives the dialog that creates or edits a category. Initialise sets up an empty form with a
 * light grey colour and the services' category files, adding and selecting the default categories
 * file. It also binds OK, Cancel and Colour to their buttons. Initialise(Guid) runs that, then
 * loads an existing category and locks the file choice. UpdateOKCommand enables OK only for a
 * valid, unique title, and OnOK inserts when the view's Guid is empty and updates otherwise.
 * Services must be set before either Initialise overload.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Resources;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using ServiceTool.CommandManagement;
using ServiceTool.Services;
using ServiceTool.TransferObjects;

namespace ServiceTool.FormFactory
{
    public class ViewNewCategoryPresenter
    {
        /// <summary>
        /// Enforced twice: as the text box MaxLength and again in UpdateOKCommand before OK is
        /// enabled.
        /// </summary>
        private const UInt16 MAX_TITLE_CHARS = 20;

        private readonly IViewNewCategory view;

        private CommandManager command_manager;
        private IServiceToolServices services;

        private List<String> files;

        private ResourceManager resourceManager;

        public IServiceToolServices Services
        {
            set { services = value; }
        }

        public ViewNewCategoryPresenter(IViewNewCategory view)
        {
            this.view = view;
        }

        /// <summary>
        /// With services cleared, later UpdateOKCommand calls leave the OK command untouched, since
        /// that method checks services for null.
        /// </summary>
        public void Dispose()
        {
            command_manager = null;
            services = null;
        }

        public void Initialise()
        {
            resourceManager = new ResourceManager("ServiceTool.FormFactory.Resources.FormFactoryPresenter", typeof(ViewNewCategoryPresenter).Assembly);
            view.Title = resourceManager.GetString("Str_New_Category");
            view.TitleTextBox.MaxLength = MAX_TITLE_CHARS;

            // The dialog colour is set first and the panel copies it, so both match until the user
            // picks another colour.
            view.ColourDialog.Color = Color.LightGray;
            view.ColourPanel.BackColor = view.ColourDialog.Color;

            files = services.GetCategoryFiles();
            // Ensures the default categories file can be chosen even when the services report no
            // category files yet.
            if (!files.Contains(resourceManager.GetString("Str_Categories")))
            {
                files.Add(resourceManager.GetString("Str_Categories"));
            }
            view.CategoryFileCombo.DataSource = files;
            view.CategoryFileCombo.SelectedItem = resourceManager.GetString("Str_Categories");

            // Set up the presenter commands
            if (command_manager == null) InitialiseCommandManager();
        }

        public void Initialise(Guid initial_id)
        {
            Initialise();

            // Set up the presenter properties from their initial value
            CategoryTO cat_to = new CategoryTO();
            cat_to.CategoryId = initial_id;
            // The lookup is keyed only by CategoryId; the returned transfer object replaces the
            // one built here.
            cat_to = services.GetCategory(cat_to);

            view.TitleTextBox.Text = cat_to.Title;
            view.DescriptionTextBox.Text = cat_to.Description;
            // Colour is stored as a packed ARGB integer, matching ToArgb in OnOK.
            view.ColourPanel.BackColor = Color.FromArgb(cat_to.Colour);
            view.ColourDialog.Color = Color.FromArgb(cat_to.Colour);
            view.CategoryFileCombo.SelectedItem = cat_to.Filename;
            // An existing category stays in its file; only title, description and colour can
            // change.
            view.CategoryFileCombo.Enabled = false;
        }

        private void InitialiseCommandManager()
        {
            command_manager = new CommandManager();
            command_manager.Commands.Add(new Command("OK", new Command.ExecuteHandler(OnOK), new Command.UpdateHandler(UpdateOKCommand)));
            command_manager.Commands.Add(new Command("Cancel", new Command.ExecuteHandler(OnCancel), null));
            command_manager.Commands.Add(new Command("Colour", new Command.ExecuteHandler(OnChangeColour), null));

            command_manager.Commands["OK"].CommandInstances.Add(new object[] { view.OKButton });
            command_manager.Commands["Cancel"].CommandInstances.Add(new object[] { view.CancelButton });
            command_manager.Commands["Colour"].CommandInstances.Add(new object[] { view.ChangeColourButton });
        }

        public void UpdateOKCommand(Command cmd)
        {
            Guid id;
            Boolean unique = true;
            Boolean citect_category_exists = false;

            if (services != null)
            {
                // Uniqueness is checked only within the selected file; a match still counts as
                // unique when its id equals the view's Guid, which is the category being edited.
                // For a new category the Guid is empty, so any match disables OK.
                citect_category_exists = services.CategoryTitleExists(view.CategoryFileCombo.SelectedItem.ToString(), view.TitleTextBox.Text, out id);
                if (citect_category_exists)
                {
                    unique = (id == view.Guid);
                }
                else
                {
                    // We will also need to check that the title does not match the title of a Citect category.
                    String _regexparent = "^<.*>";
                    // The pattern ^<.*> matches a title that begins with '<' and has a later '>',
                    // so "<Plant>" is rejected while "Plant <A>" is allowed.
                    MatchCollection RESTcollectionparent = Regex.Matches(view.TitleTextBox.Text, _regexparent);
                    unique = (RESTcollectionparent.Count == 0);
                }

                // Example: with the limit of 20, an empty title or a 21-character one disables OK
                // whatever the uniqueness result.
                cmd.Enabled = ((view.TitleTextBox.Text.Length > 0) && (view.TitleTextBox.Text.Length <= MAX_TITLE_CHARS) && unique);
            }
        }

        public void OnOK(Command cmd)
        {
            CategoryTO category = new CategoryTO();

            category.CategoryId = view.Guid;
            category.Title = view.TitleTextBox.Text;
            category.Description = view.DescriptionTextBox.Text;
            category.Colour = view.ColourPanel.BackColor.ToArgb();
            category.Filename = view.CategoryFileCombo.SelectedItem.ToString();

            // Guid.Empty marks a new category, and the Guid returned by InsertCategory is stored
            // on the view.
            if (view.Guid == Guid.Empty)
            {
                view.Guid = services.InsertCategory(category);
            }
            else
            {
                services.UpdateCategory(category);
            }

            view.Close();
        }

        public void OnCancel(Command cmd)
        {
            view.Close();
        }

        public void OnChangeColour(Command cmd)
        {
            // The dialog's result is not checked; the panel takes whatever colour the dialog holds
            // once it closes.
            view.ColourDialog.ShowDialog();
            view.ColourPanel.BackColor = view.ColourDialog.Color;
        }
    }
}
