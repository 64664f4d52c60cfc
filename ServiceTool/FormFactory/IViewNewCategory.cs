/*
 * Describes a category dialog with title, description and category-file controls, a colour dialog
 * and panel, and OK, Cancel and change-colour buttons, all exposed for outside code to wire.
 */
using System;
using System.Windows.Forms;

namespace ServiceTool.FormFactory
{
    public interface IViewNewCategory
    {
        #region Properties
        
        /// <summary>
        /// Carries both an integer Id and a Guid for the category, and each can be read and
        /// written.
        /// </summary>
        int Id
        {
            get;
            set;
        }

        Guid Guid
        {
            get;
            set;
        }

        string Title
        {
            set;
        }
        
        // Controls
        TextBox TitleTextBox
        {
            get;
        }

        RichTextBox DescriptionTextBox
        {
            get;
        }

        ColorDialog ColourDialog
        {
            get;
        }

        Panel ColourPanel
        {
            get;
        }

        ComboBox CategoryFileCombo
        {
            get;
        }
        
        // Buttons
        Button OKButton
        {
            get;
        }

        Button CancelButton
        {
            get;
        }

        Button ChangeColourButton
        {
            get;
        }

        #endregion

        #region Methods

        // Methods
        void Close();

        #endregion
    }

}
