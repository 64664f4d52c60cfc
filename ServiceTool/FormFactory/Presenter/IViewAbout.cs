using System.Windows.Forms;

namespace ServiceTool.FormFactory.Presenter
{
    /// <summary>
    /// Contract between the about dialog and its presenter. It exposes the labels and the list view
    /// of supported versions so the presenter can fill them, and the OK button so it can close the
    /// dialog.
    /// </summary>
    public interface IViewAbout
    {
        /// <summary>
        /// Gets the OK button
        /// </summary>
        Button OKButton { get; }
        /// <summary>
        /// Gets the version label
        /// </summary>
        Label VersionLabel { get; }
        /// <summary>
        /// Gets the copyright label
        /// </summary>
        Label CopyrightLabel { get; }
        /// <summary>
        /// Gets the list view with the supported versions
        /// </summary>
        ListView VersionsListView { get; }
        /// <summary>
        /// Gets the label for supported versions
        /// </summary>
        Label SupportVersionsLabel { get; }
        /// <summary>
        /// Closes the dialog.
        /// </summary>
        void Close();
    }
}
