/*
 * Shows a warning with a list of items below it and a lone OK button; the presenter gets the text
 * and list once the controls exist, and the plain ListBox is exposed so items can be placed in it
 * from outside this class.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace ServiceTool.FormFactory
{
    /// <summary>
    /// Shows a warning about the items listed below it until the user presses OK.
    /// </summary>
    public class ViewWarningListDialog : DialogForm, IViewWarningListDialog
    {
        private Label warningLabel;
        private ListBox listBox;
        private Button okButton;
        private ViewWarningListDialogPresenter presenter;

        public ViewWarningListDialog(string text, List<object> list)
        {
            InitializeComponent();
            presenter = new ViewWarningListDialogPresenter(this, text, list);
        }

        public string Title { set { Text = value; } }
        public string WarningText { set { warningLabel.Text = value; } }
        public Button OKButton { get { return okButton; } }
        public ListBox ListBox { get { return listBox; } }

        private void InitializeComponent()
        {
            this.warningLabel = new Label();
            this.listBox = new ListBox();
            this.okButton = new Button();
            this.SuspendLayout();
            this.warningLabel.Location = new Point(12, 12);
            this.warningLabel.Size = new Size(360, 40);
            this.listBox.Location = new Point(12, 56);
            this.listBox.Size = new Size(360, 120);
            this.okButton.Location = new Point(297, 186);
            this.okButton.Size = new Size(75, 23);
            this.okButton.Text = "OK";
            this.ClientSize = new Size(384, 221);
            this.Controls.Add(this.warningLabel);
            this.Controls.Add(this.listBox);
            this.Controls.Add(this.okButton);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ResumeLayout(false);
        }
    }
}
