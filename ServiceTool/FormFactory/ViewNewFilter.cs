/*
 * Lays out the fixed-size dialog for creating or editing one filter and hands its controls to a
 * ViewNewFilterPresenter, which receives the services in its constructor and is initialised either
 * empty or with an integer filter id. The bordered designer panel gets no child controls here.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ServiceTool.Services;

namespace ServiceTool.FormFactory
{
    /// <summary>
    /// A filter's title, description and file, and the panel where its conditions are built.
    /// </summary>
    public class ViewNewFilter : DialogForm, IViewNewFilter
    {
        private Label titleLabel;
        private TextBox titleTextBox;
        private Label descriptionLabel;
        private RichTextBox descriptionTextBox;
        private Label fileLabel;
        private ComboBox filterFileCombo;
        private Panel designerPanel;
        private Button okButton;
        private Button cancelButton;
        private ViewNewFilterPresenter presenter;

        public ViewNewFilter(IServiceToolServices services)
        {
            InitializeComponent();
            presenter = new ViewNewFilterPresenter(this, services);
            presenter.Initialise();
        }

        public ViewNewFilter(IServiceToolServices services, int id)
        {
            InitializeComponent();
            presenter = new ViewNewFilterPresenter(this, services);
            presenter.Initialise(id);
        }

        public string Title { set { Text = value; } }
        public Button OKButton { get { return okButton; } }
        /// <summary>
        /// This hides Form.CancelButton and only returns the button; nothing is assigned to the
        /// base property.
        /// </summary>
        public new Button CancelButton { get { return cancelButton; } }
        public Panel DesignerPanel { get { return designerPanel; } }
        public TextBox TitleTextBox { get { return titleTextBox; } }
        public RichTextBox DescriptionTextBox { get { return descriptionTextBox; } }
        public ComboBox FilterFileCombo { get { return filterFileCombo; } }

        /// <summary>
        /// The presenter is disposed only on an explicit dispose, not from a finalizer, and before
        /// the base form releases its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && presenter != null)
            {
                presenter.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.titleLabel = new Label();
            this.titleTextBox = new TextBox();
            this.descriptionLabel = new Label();
            this.descriptionTextBox = new RichTextBox();
            this.fileLabel = new Label();
            this.filterFileCombo = new ComboBox();
            this.designerPanel = new Panel();
            this.okButton = new Button();
            this.cancelButton = new Button();
            this.SuspendLayout();
            this.titleLabel.Location = new Point(12, 15);
            this.titleLabel.Size = new Size(80, 20);
            this.titleLabel.Text = "Title";
            this.titleTextBox.Location = new Point(96, 12);
            this.titleTextBox.Size = new Size(476, 20);
            this.descriptionLabel.Location = new Point(12, 43);
            this.descriptionLabel.Size = new Size(80, 20);
            this.descriptionLabel.Text = "Description";
            this.descriptionTextBox.Location = new Point(96, 40);
            this.descriptionTextBox.Size = new Size(476, 50);
            this.fileLabel.Location = new Point(12, 101);
            this.fileLabel.Size = new Size(80, 20);
            this.fileLabel.Text = "File";
            this.filterFileCombo.Location = new Point(96, 98);
            this.filterFileCombo.Size = new Size(476, 21);
            this.filterFileCombo.DropDownStyle = ComboBoxStyle.DropDownList;
            this.designerPanel.Location = new Point(12, 128);
            this.designerPanel.Size = new Size(560, 240);
            this.designerPanel.BorderStyle = BorderStyle.FixedSingle;
            this.okButton.Location = new Point(416, 378);
            this.okButton.Size = new Size(75, 23);
            this.okButton.Text = "OK";
            this.cancelButton.Location = new Point(497, 378);
            this.cancelButton.Size = new Size(75, 23);
            this.cancelButton.Text = "Cancel";
            this.ClientSize = new Size(584, 413);
            this.Controls.AddRange(new Control[] { this.titleLabel, this.titleTextBox, this.descriptionLabel, this.descriptionTextBox, this.fileLabel, this.filterFileCombo, this.designerPanel, this.okButton, this.cancelButton });
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ResumeLayout(false);
        }
    }
}
