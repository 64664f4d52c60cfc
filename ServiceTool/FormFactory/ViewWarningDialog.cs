/*
 * Shows a warning above a lone OK button in a fixed, centred dialog; the presenter is created with
 * the text only after the controls exist, since the properties it can use read those controls.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ServiceTool.FormFactory
{
    /// <summary>
    /// Shows a warning until the user presses OK.
    /// </summary>
    public class ViewWarningDialog : DialogForm, IViewWarningDialog
    {
        private Label warningLabel;
        private Button okButton;
        private ViewWarningDialogPresenter presenter;

        public ViewWarningDialog(string text)
        {
            InitializeComponent();
            presenter = new ViewWarningDialogPresenter(this, text);
        }

        public string Title { set { Text = value; } }
        public string WarningText { set { warningLabel.Text = value; } }
        public Button OKButton { get { return okButton; } }

        private void InitializeComponent()
        {
            this.warningLabel = new Label();
            this.okButton = new Button();
            this.SuspendLayout();
            this.warningLabel.Location = new Point(12, 12);
            this.warningLabel.Size = new Size(360, 60);
            this.okButton.Location = new Point(297, 84);
            this.okButton.Size = new Size(75, 23);
            this.okButton.Text = "OK";
            this.ClientSize = new Size(384, 119);
            this.Controls.Add(this.warningLabel);
            this.Controls.Add(this.okButton);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ResumeLayout(false);
        }
    }
}
