/*
 * Lays out the fixed-size dialog for creating or editing one category and hands its controls to a
 * ViewNewCategoryPresenter, which fills them, enables OK and saves the result. Beyond passing the
 * services along and disposing the presenter with itself, the form holds no logic.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ServiceTool.Services;

namespace ServiceTool.FormFactory
{
    /// <summary>
    /// A category's title, description, colour and file, new or being edited.
    /// </summary>
    public class ViewNewCategory : DialogForm, IViewNewCategory
    {
        private Label titleLabel;
        private TextBox titleTextBox;
        private Label descriptionLabel;
        private RichTextBox descriptionTextBox;
        private Label colourLabel;
        /// <summary>
        /// The panel's BackColor is the colour OnOK stores, so it acts as the chosen value, not
        /// just a preview.
        /// </summary>
        private Panel colourPanel;
        private Button changeColourButton;
        private ColorDialog colourDialog;
        private Label fileLabel;
        private ComboBox categoryFileCombo;
        private Button okButton;
        private Button cancelButton;
        private ViewNewCategoryPresenter presenter;

        public ViewNewCategory(IServiceToolServices services)
        {
            InitializeComponent();
            presenter = new ViewNewCategoryPresenter(this);
            presenter.Services = services;
            presenter.Initialise();
        }

        /// <summary>
        /// Guid is set before the presenter is built, so the presenter's OK check counts this
        /// category's own title as unique and OnOK updates the category instead of inserting a new
        /// one.
        /// </summary>
        public ViewNewCategory(IServiceToolServices services, Guid id)
        {
            InitializeComponent();
            Guid = id;
            presenter = new ViewNewCategoryPresenter(this);
            presenter.Services = services;
            presenter.Initialise(id);
        }

        public string Title { set { Text = value; } }
        public TextBox TitleTextBox { get { return titleTextBox; } }
        public RichTextBox DescriptionTextBox { get { return descriptionTextBox; } }
        public ColorDialog ColourDialog { get { return colourDialog; } }
        public Panel ColourPanel { get { return colourPanel; } }
        public ComboBox CategoryFileCombo { get { return categoryFileCombo; } }
        public Button OKButton { get { return okButton; } }
        /// <summary>
        /// Because new hides Form.CancelButton, this only exposes the button; code holding the
        /// dialog as a Form still reads the base property.
        /// </summary>
        public new Button CancelButton { get { return cancelButton; } }
        public Button ChangeColourButton { get { return changeColourButton; } }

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
            this.colourLabel = new Label();
            this.colourPanel = new Panel();
            this.changeColourButton = new Button();
            this.colourDialog = new ColorDialog();
            this.fileLabel = new Label();
            this.categoryFileCombo = new ComboBox();
            this.okButton = new Button();
            this.cancelButton = new Button();
            this.SuspendLayout();
            this.titleLabel.Location = new Point(12, 15);
            this.titleLabel.Size = new Size(80, 20);
            this.titleLabel.Text = "Title";
            this.titleTextBox.Location = new Point(96, 12);
            this.titleTextBox.Size = new Size(276, 20);
            this.descriptionLabel.Location = new Point(12, 43);
            this.descriptionLabel.Size = new Size(80, 20);
            this.descriptionLabel.Text = "Description";
            this.descriptionTextBox.Location = new Point(96, 40);
            this.descriptionTextBox.Size = new Size(276, 60);
            this.colourLabel.Location = new Point(12, 111);
            this.colourLabel.Size = new Size(80, 20);
            this.colourLabel.Text = "Colour";
            this.colourPanel.Location = new Point(96, 108);
            this.colourPanel.Size = new Size(40, 20);
            this.colourPanel.BorderStyle = BorderStyle.FixedSingle;
            this.changeColourButton.Location = new Point(144, 106);
            this.changeColourButton.Size = new Size(75, 23);
            this.changeColourButton.Text = "Change...";
            this.fileLabel.Location = new Point(12, 141);
            this.fileLabel.Size = new Size(80, 20);
            this.fileLabel.Text = "File";
            this.categoryFileCombo.Location = new Point(96, 138);
            this.categoryFileCombo.Size = new Size(276, 21);
            this.categoryFileCombo.DropDownStyle = ComboBoxStyle.DropDownList;
            this.okButton.Location = new Point(216, 172);
            this.okButton.Size = new Size(75, 23);
            this.okButton.Text = "OK";
            this.cancelButton.Location = new Point(297, 172);
            this.cancelButton.Size = new Size(75, 23);
            this.cancelButton.Text = "Cancel";
            this.ClientSize = new Size(384, 207);
            this.Controls.AddRange(new Control[] { this.titleLabel, this.titleTextBox, this.descriptionLabel, this.descriptionTextBox, this.colourLabel, this.colourPanel, this.changeColourButton, this.fileLabel, this.categoryFileCombo, this.okButton, this.cancelButton });
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ResumeLayout(false);
        }
    }
}
