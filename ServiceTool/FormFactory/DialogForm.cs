using System;
using System.Drawing;
using System.Windows.Forms;

using ServiceTool.Services;

namespace ServiceTool.FormFactory
{
    /// <summary>
    /// Base class for all dialog boxes.
    /// </summary>
    public class DialogForm : Form
    {
        private int id;
        private Guid guid;
        /// <summary>
        /// Holds the outcome a presenter records for the caller to read after the dialog closes; it
        /// is kept apart from Form.DialogResult, which is never set here.
        /// </summary>
        private DialogResult result;
        private object value;

        #region Properties

        /// <summary>
        /// Gets and sets the Id if required.
        /// </summary>
        public virtual int Id
        {
            get { return (id); }
            set { id = value; }
        }

        /// <summary>
        /// Gets and sets the Guid if required.
        /// </summary>
        public virtual Guid Guid
        {
            get { return (guid); }
            set { guid = value; }
        }

        /// <summary>
        /// Gets and sets the enum result.
        /// </summary>
        public virtual DialogResult Result
        {
            get { return (result); }
            set { result = value; }
        }

        /// <summary>
        /// Gets and sets the object value.
        /// </summary>
        public virtual object Value
        {
            get { return (value); }
            set { this.value = value; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Hides Form.Dispose with "new", so this override path runs only when the call is made
        /// through a DialogForm reference or a subclass.
        /// </summary>
        public virtual new void Dispose()
        {
            base.Dispose();
        }

        #endregion

        /// <summary>
        /// Never called from any constructor in this class, so the size, name and centre-screen
        /// start position take effect only if a subclass calls it.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // DialogForm
            // 
            this.ClientSize = new System.Drawing.Size(284, 262);
            this.Name = "DialogForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.ResumeLayout(false);

        }
    }
}
