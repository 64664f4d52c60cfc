using System;
using System.Collections.Generic;
using System.Resources;
using System.Windows.Forms;

using ServiceTool.CommandManagement;
using ServiceTool.Services;
using ServiceTool.TransferObjects;

namespace ServiceTool.FormFactory.Presenter
{
    public class ViewAboutPresenter
    {
        #region Private Enums

        private enum VersionIndicies
        {
            Major = 0,
            Minor,
            Development,
        }

        #endregion

        #region Private Members 
        
        /// <summary>
        /// Dot-separated version shown in the About box. BuildVersionString needs at least two
        /// parts here, and three when the development part is shown.
        /// </summary>
        private const string version = "2.5.0";

        private IServiceToolServices services;

        private IViewAbout view;

        private CommandManager command_manager = null;
        
        ResourceManager resourceManager = null;

        #endregion

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="view">IViewAbout interface Object.</param>
        /// <param name="services">IServiceToolServices interface Object.</param>
        public ViewAboutPresenter(IViewAbout view, IServiceToolServices services)
        {
            this.view = view;
            this.services = services;

            resourceManager = new System.Resources.ResourceManager("ServiceTool.FormFactory.Resources.FormFactoryPresenter",
                                                                typeof(ViewAboutPresenter).Assembly);

            /* Support File Versions. */
            view.SupportVersionsLabel.Text = resourceManager.GetString("Str_Support_File_Versions");

            InitialiseVersionsList();

            /* Update Software Version. */
            bool show_development = false;         /* Only set to true for development versions. */
            // Appends to the label's existing text, so that text stays as a prefix; with "2.5.0"
            // and show_development false the suffix is " 2.5".
            view.VersionLabel.Text += (" " + BuildVersionString(show_development));

            /* Measure width of string to place correctly */
            view.VersionLabel.Width = TextRenderer.MeasureText(view.VersionLabel.Text, view.VersionLabel.Font).Width;

            /* Copyright */
            view.CopyrightLabel.Text = resourceManager.GetString("Str_Copyright");

            FillSupportFileVersions();

            /* Handle buttons. */
            command_manager = new CommandManager();

            // The command is registered under the name "OK", and the indexer lookup below must use
            // the same name.
            command_manager.Commands.Add(new Command("OK", new Command.ExecuteHandler(OnOK), null));

            // Attaches the view's OK button to the "OK" command, whose handler is OnOK.
            command_manager.Commands["OK"].CommandInstances.Add(new object[] { view.OKButton });
        }

        private void InitialiseVersionsList()
        {
            // Columns are cleared before they are added so none appear twice; File is 150 pixels
            // wide and left aligned, Version is 50 pixels wide and centred.
            view.VersionsListView.Columns.Clear();
            view.VersionsListView.Columns.Add(resourceManager.GetString("Str_File"), 150, HorizontalAlignment.Left);
            view.VersionsListView.Columns.Add(resourceManager.GetString("Str_Version"), 50, HorizontalAlignment.Center);
        }

        private void FillSupportFileVersions()
        {
            ListViewItem item;
            List<VersionTO> versions = services.GetSupportFileVersions();
            
            // Existing rows are removed so only the current versions are shown; an empty list
            // leaves the view with no rows.
            view.VersionsListView.Items.Clear();

            foreach (VersionTO version in versions) 
            {
                item = view.VersionsListView.Items.Add(version.Name);
                // The second column holds the version object's ToString text, under the Version
                // column set up in InitialiseVersionsList.
                item.SubItems.Add(version.ToString());
            }
        }

        /// <summary>
        /// Builds the software version string.
        /// </summary>
        /// <param name="show_development">bool controls if
        /// the development version is included in the version.</param>
        /// <returns>The formatted version string.</returns>
        private string BuildVersionString(bool show_development)
        {
            string app_version = version;
            string format_version;


            // For "2.5.0" this gives { "2", "5", "0" }; Major and Minor are always joined to give
            // "2.5", and Development adds ".0" only when requested.
            string[] strings = app_version.Split('.');

            format_version = strings[(int)VersionIndicies.Major];

            format_version += ("." + strings[(int)VersionIndicies.Minor]);

            if (show_development)
            {
                format_version += ("." + strings[(int)VersionIndicies.Development]);
            }

            return (format_version);
        }
    
        #region Command Handlers

        public void OnOK(Command cmd)
        {
            view.Close();
        }

        #endregion
    }
}
