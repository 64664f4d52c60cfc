using System;
using System.Collections.Generic;

using ServiceTool.Services;

namespace ServiceTool.FormFactory
{
    /// <summary>
    /// Each overload returns null here, so callers must check for null; a subclass overrides only
    /// the overload that matches the dialog it creates.
    /// </summary>
    public class DialogFormFactory
    {
        #region Virtual Methods

        /// <summary>
        /// Base for Warning Form.
        /// </summary>
        /// <param name="text">String to be displayed.</param>
        /// <returns>DialogForm Object.</returns>
        public virtual DialogForm GetDialogForm(string text)
        {
            // Null means this factory has no dialog built from plain text alone.
            return (null);
        }

        /// <summary>
        /// Base for Confirm Form.
        /// </summary>
        /// <param name="text">String to be displayed.</param>
        /// <param name="list">Drives list.</param>
        /// <returns>DialogForm Object.</returns>
        public virtual DialogForm GetDialogForm(string text, List<object> list)
        {
            return (null);
        }

        /// <summary>
        /// Base for Confirm Form.
        /// </summary>
        /// <param name="header">Header string to be displayed.</param>
        /// <param name="footer">Footer string to be displayed.</param>
        /// <param name="list">Drives list.</param>
        /// <returns>DialogForm Object.</returns>
        public virtual DialogForm GetDialogForm(string header, string footer, List<object> list)
        {
            // Header and footer are shown above and below the listed items, as in the confirm list
            // presenter.
            return (null);
        }

        /// <summary>
        /// Base for View Filter Files dialog.
        /// </summary>
        /// <param name="services">IServiceToolServices Interface.</param>
        /// <returns>DialogForm Object.</returns>
        public virtual DialogForm GetDialogForm(IServiceToolServices services)
        {
            return (null);
        }

        /// <summary>
        /// Base for View Filter Files dialog.
        /// </summary>
        /// <param name="services">IServiceToolServices Interface.</param>
        /// <param name="initial_id">Id to select.</param>
        /// <returns>DialogForm Object.</returns>
        public virtual DialogForm GetDialogForm(IServiceToolServices services, int initial_id)
        {
            // The int and Guid overloads differ only in the type of the key to select, so the
            // caller's argument type picks which one runs.
            return (null);
        }

        /// <summary>
        /// Base for View Resources dialog.
        /// </summary>
        /// <param name="services">IServiceToolServices Interface.</param>
        /// <param name="initial_id">Guid to select.</param>
        /// <returns>DialogForm Object.</returns>
        public virtual DialogForm GetDialogForm(IServiceToolServices services, Guid initial_id)
        {
            return (null);
        }

        /// <summary>
        /// Base for View Resources dialog.
        /// </summary>
        /// <param name="services">IServiceToolServices Interface.</param>
        /// <param name="data">Data in any object format.</param>
        /// <returns>DialogForm Object.</returns>
        public virtual DialogForm GetDialogForm(IServiceToolServices services, object data)
        {
            // Catch-all overload; a call with any other data type lands here, and the base version
            // still returns null.
            return (null);
        }

        #endregion
    }
}
