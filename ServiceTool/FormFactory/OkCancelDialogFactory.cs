/*
 * Builds a fresh ViewOkCancelDialog showing the given text each time a dialog form is requested.
 */
using System.Windows.Forms;
using ServiceTool.CommandManagement;
using System;
namespace ServiceTool.FormFactory
{
    public class OkCancelDialogFactory : DialogFormFactory
    {
        public override DialogForm GetDialogForm(String text)
        {
            return new ViewOkCancelDialog(text);
        }
    }
}
