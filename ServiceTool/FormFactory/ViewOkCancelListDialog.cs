/*
 * Lists items between a header and a footer above OK and Cancel in a fixed, centred dialog; the
 * header, footer and list go straight to the presenter, and the list box is exposed through
 * ListBox rather than filled here.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace ServiceTool.FormFactory
{
    /// <summary>
    /// Asks the user to confirm what is done to the items listed between a header and a footer.
    /// </summary>
    public class ViewOkCancelListDialog : DialogForm, IViewOkCancelListDialog
    {
        private Label headerLabel;
        private ListBoxControl listBox;
        private Label footerLabel;
        private Button okButton;
        private Button cancelButton;
        private ViewOkCancelListDialogPresenter presenter;

        public ViewOkCancelListDialog(string header, string footer, List<object> list)
        {
            // Must run before the presenter is built, since the header, footer and list properties
            // read the controls it creates.
            InitializeComponent();
            presenter = new ViewOkCancelListDialogPresenter(this, header, footer, list);
        }

        public string Title { set { Text = value; } }
        public string DialogHeader { set { headerLabel.Text = value; } }
        public string DialogFooter { set { footerLabel.Text = value; } }
        public new Button CancelButton { get { return cancelButton; } }
        public Button OKButton { get { return okButton; } }
        public ListBoxControl ListBox { get { return listBox; } }

        private void InitializeComponent()
        {
            this.headerLabel = new Label();
            this.listBox = new ListBoxControl();
            this.footerLabel = new Label();
            this.okButton = new Button();
            this.cancelButton = new Button();
            this.SuspendLayout();
            this.headerLabel.Location = new Point(12, 12);
            this.headerLabel.Size = new Size(360, 40);
            this.listBox.Location = new Point(12, 56);
            this.listBox.Size = new Size(360, 120);
            this.footerLabel.Location = new Point(12, 182);
            this.footerLabel.Size = new Size(360, 40);
            this.okButton.Location = new Point(216, 230);
            this.okButton.Size = new Size(75, 23);
            this.okButton.Text = "OK";
            this.cancelButton.Location = new Point(297, 230);
            this.cancelButton.Size = new Size(75, 23);
            this.cancelButton.Text = "Cancel";
            this.ClientSize = new Size(384, 265);
            this.Controls.Add(this.headerLabel);
            this.Controls.Add(this.listBox);
            this.Controls.Add(this.footerLabel);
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
