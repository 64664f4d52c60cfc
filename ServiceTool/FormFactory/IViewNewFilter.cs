/*
 * Describes a filter dialog with title and description boxes, a designer panel, a filter-file
 * combo, and OK and Cancel buttons.
 */
using System;
using System.Windows.Forms;

namespace ServiceTool.FormFactory
{
    public interface IViewNewFilter
    {
        #region  Properties
     
        // Labels
        string Title { set; }

        // Buttons

        Button OKButton
        {
            get;
        }
        
        Button CancelButton
        {
            get;
        }

        Panel DesignerPanel
        {
            get;
        }

        TextBox TitleTextBox
        {
            get;
        }

        RichTextBox DescriptionTextBox
        {
            get;
        }

        int Id
        {
            get;
            set;
        }

        /// <summary>
        /// Result can be set, so the chosen answer can be stored on the view.
        /// </summary>
        DialogResult Result
        {
            get;
            set;
        }

        /// <summary>
        /// Typed as Object, so callers must cast it to whatever they store.
        /// </summary>
        Object Value
        {
            get;
            set;
        }

        ComboBox FilterFileCombo
        {
            get;
        }

        #endregion 
        #region Methods
        
        void Close();

        #endregion

    }
}
