using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace ServiceTool.FormFactory.Presenter
{
    /// <summary>
    /// Represents the connection between a view that implements the IViewOptions interface
    /// and the presenter.
    /// </summary>
    public interface IViewOptions
    {
        /// <summary>
        /// Sets the Title caption of the view.
        /// </summary>
        string Title { set; }
        /// <summary>
        /// Gets the Cancel-Button
        /// </summary>
        Button CancelButton { get; }
        /// <summary>
        /// Gets the OK-Button
        /// </summary>
        Button OKButton { get; }
        /// <summary>
        /// Sets the Title caption of the open tab.
        /// </summary>
        string MenuTitle { set; }
        /// <summary>
        /// Gets the menu image.
        /// </summary>
        PictureBox MenuImage { get; }
        /// <summary>
        /// Gets the large images.
        /// </summary>
        ImageList LargeImages { get; }
        /// <summary>
        /// Gets the Include Categories CheckBox
        /// </summary>
        CheckEdit IncludeCategoriesCheckEdit { get; }
        /// <summary>
        /// Gets the Include Devices CheckBox
        /// </summary>
        CheckEdit IncludeDevicesCheckEdit { get; }
        /// <summary>
        /// Gets the Include Logs CheckBox
        /// </summary>
        CheckEdit IncludeLogsCheckEdit { get; }
        /// <summary>
        /// Gets the Include Histories CheckBox
        /// </summary>
        CheckEdit IncludeHistoriesCheckEdit { get; }
        /// <summary>
        /// Gets the Open Exported File CheckBox
        /// </summary>
        CheckEdit OpenExportedFileCheckEdit { get; }
        /// <summary>
        /// Gets the General Panel
        /// </summary>
        Panel GeneralPanel { get; }
        /// <summary>
        /// Closes the dialog.
        /// </summary>
        void Close();
    }
}
