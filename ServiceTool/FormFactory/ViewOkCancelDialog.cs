/*
 * Shows a message above OK and Cancel in a fixed, centred dialog; the controls are built before
 * the presenter is created, so the presenter can reach them at once through the properties.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ServiceTool.FormFactory
{
    /// <summary>
    /// Asks the user to confirm a message with OK, or to back out with Cancel.
    /// </summary>
    public class ViewOkCancelDialog : DialogForm, IViewOkCancelDialog
    {
        private Label dialogLabel;
        private Button okButton;
        private Button cancelButton;
        private ViewOkCancelDialogPresenter presenter;

        public ViewOkCancelDialog(string text)
        {
            InitializeComponent();
            presenter = new ViewOkCancelDialogPresenter(this, text);
        }

        public string Title { set { Text = value; } }
        public string DialogText { set { dialogLabel.Text = value; } }
        /// <summary>
        /// Hides the form's own CancelButton property, so reading it through this type gives the
        /// Cancel button field.
        /// </summary>
        public new Button CancelButton { get { return cancelButton; } }
        public Button OKButton { get { return okButton; } }

        private void InitializeComponent()
        {
            this.dialogLabel = new Label();
            this.okButton = new Button();
            this.cancelButton = new Button();
            this.SuspendLayout();
            this.dialogLabel.Location = new Point(12, 12);
            this.dialogLabel.Size = new Size(360, 60);
            this.okButton.Location = new Point(216, 84);
            this.okButton.Size = new Size(75, 23);
            this.okButton.Text = "OK";
            this.cancelButton.Location = new Point(297, 84);
            this.cancelButton.Size = new Size(75, 23);
            this.cancelButton.Text = "Cancel";
            this.ClientSize = new Size(384, 119);
            this.Controls.Add(this.dialogLabel);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ResumeLayout(false);
        }
    }
}
