/*
 * Builds a fixed-size About dialog of three labels, a details list view and an OK button, then
 * hands itself and the services to a ViewAboutPresenter. The controls are exposed as read-only
 * properties.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ServiceTool.FormFactory.Presenter;
using ServiceTool.Services;

namespace ServiceTool.FormFactory
{
    /// <summary>
    /// Shows the program's version and copyright and the versions of its support files.
    /// </summary>
    public class ViewAbout : DialogForm, IViewAbout
    {
        private Label versionLabel;
        private Label copyrightLabel;
        private Label supportVersionsLabel;
        private ListView versionsListView;
        private Button okButton;
        private ViewAboutPresenter presenter;

        public ViewAbout(IServiceToolServices services)
        {
            // Must run before the presenter is built, because the control properties return fields
            // that are null until this assigns them.
            InitializeComponent();
            presenter = new ViewAboutPresenter(this, services);
        }

        public Button OKButton { get { return okButton; } }
        public Label VersionLabel { get { return versionLabel; } }
        public Label CopyrightLabel { get { return copyrightLabel; } }
        public ListView VersionsListView { get { return versionsListView; } }
        public Label SupportVersionsLabel { get { return supportVersionsLabel; } }

        /// <summary>
        /// Controls sit at x=12 and are 300 wide, so the 324 client width leaves 12 on each side.
        /// The OK button's right edge (237 + 75 = 312) lines up with them.
        /// </summary>
        private void InitializeComponent()
        {
            this.versionLabel = new Label();
            this.copyrightLabel = new Label();
            this.supportVersionsLabel = new Label();
            this.versionsListView = new ListView();
            this.okButton = new Button();
            this.SuspendLayout();
            this.versionLabel.Location = new Point(12, 12);
            this.versionLabel.Size = new Size(300, 20);
            this.copyrightLabel.Location = new Point(12, 36);
            this.copyrightLabel.Size = new Size(300, 20);
            this.supportVersionsLabel.Location = new Point(12, 64);
            this.supportVersionsLabel.Size = new Size(300, 20);
            this.versionsListView.Location = new Point(12, 88);
            this.versionsListView.Size = new Size(300, 100);
            this.versionsListView.View = System.Windows.Forms.View.Details;
            this.okButton.Location = new Point(237, 198);
            this.okButton.Size = new Size(75, 23);
            this.okButton.Text = "OK";
            this.ClientSize = new Size(324, 233);
            this.Controls.AddRange(new Control[] { this.versionLabel, this.copyrightLabel, this.supportVersionsLabel, this.versionsListView, this.okButton });
            this.Text = "About";
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ResumeLayout(false);
        }
    }
}
