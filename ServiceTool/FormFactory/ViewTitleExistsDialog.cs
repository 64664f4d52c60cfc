/*
 * Asks for a new name when an imported title already exists: three labels, the middle one bold for
 * the clashing title, sit above a text box, OK and Cancel. The services and the data object go
 * straight to the presenter once the controls exist.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ServiceTool.FormFactory.Presenter;
using ServiceTool.Services;

namespace ServiceTool.FormFactory
{
    /// <summary>
    /// Tells the user that an imported title exists already and asks for a new one.
    /// </summary>
    public class ViewTitleExistsDialog : DialogForm, IViewTitleExistsDialog
    {
        private Label warningLabel;
        private Label existingTitleLabel;
        private Label warningLabel2;
        private TextBox newNameTextBox;
        private Button okButton;
        private Button cancelButton;
        private ViewTitleExistsPresenter presenter;

        public ViewTitleExistsDialog(IServiceToolServices services, object data)
        {
            InitializeComponent();
            presenter = new ViewTitleExistsPresenter(this, services, data);
        }

        public string Title { set { Text = value; } }
        public string WarningText { set { warningLabel.Text = value; } }
        public string WarningText2 { set { warningLabel2.Text = value; } }
        public string ExistingTitleText { set { existingTitleLabel.Text = value; } }
        public Button OKButton { get { return okButton; } }
        public new Button CancelButton { get { return cancelButton; } }
        /// <summary>
        /// The text box is exposed whole, unlike the labels, whose texts can only be set.
        /// </summary>
        public TextBox NewNameTextBox { get { return newNameTextBox; } }

        private void InitializeComponent()
        {
            this.warningLabel = new Label();
            this.existingTitleLabel = new Label();
            this.warningLabel2 = new Label();
            this.newNameTextBox = new TextBox();
            this.okButton = new Button();
            this.cancelButton = new Button();
            this.SuspendLayout();
            this.warningLabel.Location = new Point(12, 12);
            this.warningLabel.Size = new Size(360, 20);
            this.existingTitleLabel.Location = new Point(12, 36);
            this.existingTitleLabel.Size = new Size(360, 20);
            this.existingTitleLabel.Font = new Font(this.Font, FontStyle.Bold);
            this.warningLabel2.Location = new Point(12, 60);
            this.warningLabel2.Size = new Size(360, 20);
            this.newNameTextBox.Location = new Point(12, 84);
            this.newNameTextBox.Size = new Size(360, 20);
            this.okButton.Location = new Point(216, 116);
            this.okButton.Size = new Size(75, 23);
            this.okButton.Text = "OK";
            this.cancelButton.Location = new Point(297, 116);
            this.cancelButton.Size = new Size(75, 23);
            this.cancelButton.Text = "Cancel";
            this.ClientSize = new Size(384, 151);
            this.Controls.AddRange(new Control[] { this.warningLabel, this.existingTitleLabel, this.warningLabel2, this.newNameTextBox, this.okButton, this.cancelButton });
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ResumeLayout(false);
        }
    }
}
