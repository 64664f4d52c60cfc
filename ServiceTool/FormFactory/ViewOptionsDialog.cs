/*
 * Holds option check boxes on a panel below a menu title and image, with OK and Cancel. Each box
 * is made by a helper that puts its caption beside it as a separate label. Once the controls exist
 * the presenter is built, given the services and then initialised, in that order. The panel starts
 * hidden and the image list holds one blank 32-pixel image.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using ServiceTool.FormFactory.Presenter;
using ServiceTool.Services;

namespace ServiceTool.FormFactory
{
    /// <summary>
    /// The program's options: what exports and prints include, and whether an exported file opens.
    /// </summary>
    public class ViewOptionsDialog : DialogForm, IViewOptions
    {
        private Label menuTitleLabel;
        private PictureBox menuImage;
        private ImageList largeImages;
        private Panel generalPanel;
        private CheckEdit includeCategoriesCheckEdit;
        private CheckEdit includeDevicesCheckEdit;
        private CheckEdit includeLogsCheckEdit;
        private CheckEdit includeHistoriesCheckEdit;
        private CheckEdit openExportedFileCheckEdit;
        private Button okButton;
        private Button cancelButton;
        private ViewOptionsPresenter presenter;

        public ViewOptionsDialog(IServiceToolServices services)
        {
            InitializeComponent();
            presenter = new ViewOptionsPresenter(this);
            presenter.Services = services;
            presenter.Initialise();
        }

        public string Title { set { Text = value; } }
        public new Button CancelButton { get { return cancelButton; } }
        public Button OKButton { get { return okButton; } }
        public string MenuTitle { set { menuTitleLabel.Text = value; } }
        public PictureBox MenuImage { get { return menuImage; } }
        public ImageList LargeImages { get { return largeImages; } }
        public CheckEdit IncludeCategoriesCheckEdit { get { return includeCategoriesCheckEdit; } }
        public CheckEdit IncludeDevicesCheckEdit { get { return includeDevicesCheckEdit; } }
        public CheckEdit IncludeLogsCheckEdit { get { return includeLogsCheckEdit; } }
        public CheckEdit IncludeHistoriesCheckEdit { get { return includeHistoriesCheckEdit; } }
        public CheckEdit OpenExportedFileCheckEdit { get { return openExportedFileCheckEdit; } }
        public Panel GeneralPanel { get { return generalPanel; } }

        /// <summary>
        /// Places an untitled check box at x 8 and a caption label at x 30, 3 pixels lower so the
        /// text lines up; the label goes on the panel here, but the box is returned for the caller
        /// to add.
        /// </summary>
        private CheckEdit CheckEdit(string text, int top)
        {
            CheckEdit edit = new CheckEdit();
            edit.Location = new Point(8, top);
            Label label = new Label();
            label.Text = text;
            label.Location = new Point(30, top + 3);
            label.Size = new Size(240, 18);
            this.generalPanel.Controls.Add(label);
            edit.Size = new Size(20, 22);
            return edit;
        }

        /// <summary>
        /// Check box rows are 24 pixels apart, tops 4 to 100, so the last row ends inside the
        /// 130-pixel panel.
        /// </summary>
        private void InitializeComponent()
        {
            this.menuTitleLabel = new Label();
            this.menuImage = new PictureBox();
            this.largeImages = new ImageList();
            this.generalPanel = new Panel();
            this.okButton = new Button();
            this.cancelButton = new Button();
            this.SuspendLayout();
            this.largeImages.ImageSize = new Size(32, 32);
            this.largeImages.Images.Add(new Bitmap(32, 32));
            this.menuImage.Location = new Point(12, 12);
            this.menuImage.Size = new Size(32, 32);
            this.menuTitleLabel.Location = new Point(52, 20);
            this.menuTitleLabel.Size = new Size(260, 20);
            this.generalPanel.Location = new Point(12, 52);
            this.generalPanel.Size = new Size(300, 130);
            this.generalPanel.Visible = false;
            this.includeDevicesCheckEdit = CheckEdit("Include devices", 4);
            this.includeCategoriesCheckEdit = CheckEdit("Include categories", 28);
            this.includeLogsCheckEdit = CheckEdit("Include logs", 52);
            this.includeHistoriesCheckEdit = CheckEdit("Include histories", 76);
            this.openExportedFileCheckEdit = CheckEdit("Open the exported file", 100);
            this.generalPanel.Controls.AddRange(new Control[] { this.includeDevicesCheckEdit, this.includeCategoriesCheckEdit, this.includeLogsCheckEdit, this.includeHistoriesCheckEdit, this.openExportedFileCheckEdit });
            this.okButton.Location = new Point(156, 192);
            this.okButton.Size = new Size(75, 23);
            this.okButton.Text = "OK";
            this.cancelButton.Location = new Point(237, 192);
            this.cancelButton.Size = new Size(75, 23);
            this.cancelButton.Text = "Cancel";
            this.ClientSize = new Size(324, 227);
            this.Controls.AddRange(new Control[] { this.menuImage, this.menuTitleLabel, this.generalPanel, this.okButton, this.cancelButton });
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ResumeLayout(false);
        }
    }
}
